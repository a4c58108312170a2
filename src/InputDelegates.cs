/*
 * Declares callback signatures for touch events and named key mappings.
 */
using UnityEngine;

public class InputDelegates 
{
    public delegate void OnTouchEventDelegate(TouchInformation _ti);
    public delegate void OnKeyMappingDelegate(string _keyMappingName);
}
