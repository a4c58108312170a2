/*
 * An accumulating timer in DateTime ticks of 100 ns. Pause adds the running span to elapsed, and
 * Stop clears it.
 */
using UnityEngine;
using System;

public class StopWatch
{
	private long startTime = 0;
	private long elapsed = 0;
	private bool running = false;
	
	public StopWatch()
	{
		this.Start();
	}
	
	public bool IsRunning
	{
		get
		{
			return this.running;
		}
	}
	
	/// <summary>
	/// Pause then Start adds the span so far and keeps timing, so the returned total is cumulative
	/// and is never reset here.
	/// </summary>
	public long Measure()
	{
		this.Pause();
		this.Start();
		return this.elapsed;
	}
	
	public void Start()
	{
		startTime = DateTime.UtcNow.Ticks;
		running = true;
	}
	
	public void Pause()
	{
		if (running)
		{
			elapsed += DateTime.UtcNow.Ticks - startTime;
		}
		
		running = false;
	}
	
	public void Stop()
	{
		elapsed = 0L;
		running = false;
	}
}
