/*
 * Wraps a localisation key and fetches its translation once, at construction, falling back to the
 * key itself when there is no Game instance.
 */
using UnityEngine;
using System;

public class LString { 
    private string m_key;
    private string m_translation;
    public LString(string _key)
    {
        m_key = _key;

        if (Game.instance == null)
        {
            m_translation = _key;
            return;
        }

        m_translation = Game.instance.m_gameLoca.GetText(m_key);
    }

    public override string ToString()
    {
        return m_translation;
    }

    public string[] Split(params char[] separator)
    {
        return m_translation.Split(separator);
    }

    public static implicit operator LString(string _value)
    {
        return new LString(_value);
    }

    /// <summary>
    /// A null LString converts to an empty string rather than throwing.
    /// </summary>
    public static implicit operator string(LString _value)
    {
        if(_value == null)
            return string.Empty;

        return  _value.ToString();
    }
}
