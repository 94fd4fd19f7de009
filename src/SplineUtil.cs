/*
 * Static helpers that keep spline indices and positions within a length, by clamping, wrapping or
 * reflecting out-of-range values.
 */
using UnityEngine;

public class SplineUtil
{
	
	public static int ClampIndex(int idx, int len)
	{
		if (idx < 0) idx = 0;
		else if (idx > len -1) idx = len - 1;
		return idx;
	}
	
	/// <summary>
	/// Negative indices wrap from the end: idx -1 with len 4 gives (4 + -1) % 4 = 3.
	/// </summary>
	public static int WrapIndex(int idx, int len)
	{
		if (idx < 0) idx = (len + idx % len) % len;
		else if (idx >= len- 1) idx %= len;
		return idx;
	}
	
	public static float WrapPosition(BaseSpline.SplineWrapMode wrapmode, float pos, float len)
	{
		switch (wrapmode)
		{
		case BaseSpline.SplineWrapMode.Loop:
			if (pos < 0)
			{
				int mul = (int) (-pos/len) + 1;
				pos += mul*len;
			}
			else if (pos >= len)
			{
				int mul = (int) (pos/len);
				pos -= mul*len;
			}
			break;
		// Reflects back and forth: with len 10, pos 12 gives n 1, odd, so 10 - 2 = 8; pos -3 gives
		// 10 - 7 = 3.
		case BaseSpline.SplineWrapMode.PingPong:
			if (pos < 0) 
			{
				int n = (int) (-pos/len) + 1;
				if (n%2 == 0) pos += n*len;
				else pos = len - (pos + n*len);
			}
			else if (pos >= len) 
			{
				int n = (int) (pos/len);
				if (n%2 == 0) pos -= n*len;
				else pos = len - (pos - n*len);
			}
			break;
		case BaseSpline.SplineWrapMode.Repeat:
			if (pos < 0)
			{
				int mul = (int) (-pos/len) + 1;
				pos += mul*len;
			}
			else if (pos >= len)
			{
				int mul = (int) (pos/len);
				pos -= mul*len;
			}
			break;
		// Clamps into 0..len instead of wrapping.
		case BaseSpline.SplineWrapMode.Once:
			if (pos < 0) pos = 0;
			else if (pos > len) pos = len;
			break;
		}
		return pos;
	}
}
