/// <summary>
/// Storage access for News records.
/// </summary>
public class NewsCrud : CRUD<News>
{
}
