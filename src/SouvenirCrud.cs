/// <summary>
/// Storage access for Souvenir records.
/// </summary>
public class SouvenirCrud : CRUD<Souvenir>
{
}
