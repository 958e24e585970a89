using System.Collections.Generic;

/// <summary>
/// An ordered list of string keys with float values, read and removed by position.
/// </summary>
public class OrderedDictionary
{
	protected List<string> keys = new List<string>();
	protected List<float> values = new List<float>();

	/// <summary>
	/// Pairs keys and values by position, as many as the shorter array holds.
	/// </summary>
	public OrderedDictionary(string[] keys, float[] values)
	{
		int count = System.Math.Min(keys.Length, values.Length);
		for (int i = 0; i < count; i++)
		{
			this.keys.Add(keys[i]);
			this.values.Add(values[i]);
		}
	}

	public int Lenght
	{
		get { return keys.Count; }
	}

	public string GetKeyAt(int index)
	{
		return keys[index];
	}

	public float GetValueAt(int index)
	{
		return values[index];
	}

	public void deleteAt(int index)
	{
		keys.RemoveAt(index);
		values.RemoveAt(index);
	}

	/// <summary>
	/// Ascending by value; entries with equal values keep their order.
	/// </summary>
	public void SortByValues()
	{
		for (int i = 1; i < values.Count; i++)
		{
			string key = keys[i];
			float value = values[i];
			int j = i - 1;
			while (j >= 0 && values[j] > value)
			{
				keys[j + 1] = keys[j];
				values[j + 1] = values[j];
				j--;
			}
			keys[j + 1] = key;
			values[j + 1] = value;
		}
	}

	/// <summary>
	/// A copy that changes apart from this one.
	/// </summary>
	public OrderedDictionary clone()
	{
		return new OrderedDictionary(keys.ToArray(), values.ToArray());
	}
}
