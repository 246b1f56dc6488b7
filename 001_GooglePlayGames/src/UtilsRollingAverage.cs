/// <summary>
/// Rolling averages over the last few samples.
/// </summary>
public static class UtilsRollingAverage
{
	public class RAFloat
	{
		readonly float[] samples;
		int next;

		public RAFloat(int count, float initial)
		{
			samples = new float[count];
			Start(initial);
		}

		/// <summary>
		/// Fills every sample with value.
		/// </summary>
		public void Start(float value)
		{
			for (int i = 0; i < samples.Length; i++)
				samples[i] = value;
			next = 0;
		}

		public void Add(float value)
		{
			samples[next] = value;
			next = (next + 1) % samples.Length;
		}

		public float Average
		{
			get
			{
				float sum = 0;
				foreach (float s in samples)
					sum += s;
				return sum / samples.Length;
			}
		}
	}
}
