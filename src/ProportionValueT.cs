/// <summary>
/// A value with its share of the draw in ProportionValue.ChooseByRandom.
/// </summary>
public class ProportionValue<T>
{
    public double Proportion { get; private set; }
    public T Value { get; private set; }

    public ProportionValue(double proportion, T value)
    {
        Proportion = proportion;
        Value = value;
    }
}
