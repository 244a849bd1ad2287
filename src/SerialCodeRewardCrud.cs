/// <summary>
/// Storage access for SerialCodeReward records.
/// </summary>
public class SerialCodeRewardCrud : CRUD<SerialCodeReward>
{
}
