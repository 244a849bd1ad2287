using System.Collections.Generic;

/// <summary>
/// Weighted random choice: each value is drawn with its proportion of the total.
/// </summary>
public static class ProportionValue
{
    public static ProportionValue<T> Create<T>(double proportion, T value)
    {
        return new ProportionValue<T>(proportion, value);
    }

    /// <summary>
    /// The proportions need not add up to 1; a draw at the very top of the range falls to the last
    /// value.
    /// </summary>
    public static T ChooseByRandom<T>(IEnumerable<ProportionValue<T>> collection)
    {
        List<ProportionValue<T>> list = new List<ProportionValue<T>>(collection);
        double total = 0;
        foreach (ProportionValue<T> p in list)
        {
            total += p.Proportion;
        }
        double draw = UnityEngine.Random.value * total;
        foreach (ProportionValue<T> p in list)
        {
            if (draw < p.Proportion)
            {
                return p.Value;
            }
            draw -= p.Proportion;
        }
        return list[list.Count - 1].Value;
    }
}
