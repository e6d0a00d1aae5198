using System.Globalization;

/// <summary>
/// Helpers shared by the scripts: score formatting and easing curves. Each Ease function goes from
/// start to end as value goes from 0 to 1.
/// </summary>
public static class globalFunctions
{
	/// <summary>
	/// Groups thousands with commas in every locale, e.g. 12345 gives "12,345".
	/// </summary>
	public static string formatScore(int score)
	{
		return score.ToString("N0", CultureInfo.InvariantCulture);
	}

	public static float EaseInQuad(float start, float end, float value)
	{
		end -= start;
		return end * value * value + start;
	}

	public static float EaseOutQuad(float start, float end, float value)
	{
		end -= start;
		return -end * value * (value - 2) + start;
	}

	public static float EaseInOutQuad(float start, float end, float value)
	{
		value /= .5f;
		end -= start;
		if(value < 1){
			return end * 0.5f * value * value + start;
		}
		value--;
		return -end * 0.5f * (value * (value - 2) - 1) + start;
	}

	public static float EaseInCubic(float start, float end, float value)
	{
		end -= start;
		return end * value * value * value + start;
	}

	public static float EaseOutCubic(float start, float end, float value)
	{
		value--;
		end -= start;
		return end * (value * value * value + 1) + start;
	}

	public static float EaseInOutQuart(float start, float end, float value)
	{
		value /= .5f;
		end -= start;
		if(value < 1){
			return end * 0.5f * value * value * value * value + start;
		}
		value -= 2;
		return -end * 0.5f * (value * value * value * value - 2) + start;
	}
}
