/// <summary>
/// Storage access for Magic records.
/// </summary>
public class MagicCrud : CRUD<Magic>
{
}
