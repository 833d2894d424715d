/*
 * Turns elapsed time into a colour that cycles through the hue wheel, going around `loops` times
 * per unit of time.
 */
using UnityEngine;

public static class RainbowEffect
{
	private	static	Color											_auxColor		= Color.white;
	private	static 	float											_auxFloat		= 0.0f;
	private	static 	int												_auxInt			= 0;
	
	public	static	Color											GetRainbowColor(float elapsedTime, float loops)
	{
		// Loops is raised to at least 0.1, and the hue becomes degrees modulo 360. Example: loops
		// 1 and time 0.25 give 90 degrees, 1.5 after dividing, sector 1 with fraction 0.5, so red
		// 0.5, green 1 and blue 0.
		_auxFloat				= Mathf.Max(0.1f, loops) * elapsedTime * 360 % 360;
		_auxFloat				/= 60.0f;
		_auxInt					= (int)_auxFloat;
		_auxFloat				-= _auxInt;
		
		_auxColor.a				=1;
		switch (_auxInt)
		{
			case 0:
				_auxColor.r 	= 1;
				_auxColor.g 	= _auxFloat;
				_auxColor.b 	= 0;
				break;
			case 1:
				_auxColor.r 	= 1 - _auxFloat;
				_auxColor.g 	= 1;
				_auxColor.b 	= 0;
				break;
			case 2:
				_auxColor.r 	= 0;
				_auxColor.g 	= 1;
				_auxColor.b 	= _auxFloat;
				break;
			case 3:
				_auxColor.r 	= 0;
				_auxColor.g 	= 1 - _auxFloat;
				_auxColor.b 	= 1;
				break;
			case 4:
				_auxColor.r 	= _auxFloat;
				_auxColor.g 	= 0;
				_auxColor.b 	= 1;
				break;
			default:
				_auxColor.r 	= 1;
				_auxColor.g 	= 0;
				_auxColor.b 	= 1 - _auxFloat;
				break;
		}		
		
		return _auxColor;
	}
}
