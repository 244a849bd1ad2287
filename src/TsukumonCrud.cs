/// <summary>
/// Storage access for Tsukumon records.
/// </summary>
public class TsukumonCrud : CRUD<Tsukumon>
{
}
