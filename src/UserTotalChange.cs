using System.Collections.Generic;

/// <summary>
/// The queued UserDataChanges merged for one upload: of the changes to one model (type and id) only
/// the latest, by Id, is kept, so an overwrite followed by a delete uploads the delete. ToDict has
/// one key per model type, holding the list of its changes' ToDict.
/// </summary>
public class UserTotalChange
{
    private Dictionary<string, UserDataChange> changes = new Dictionary<string, UserDataChange>();

    public void AddChange(UserDataChange change)
    {
        string key = change.ModelType + ":" + change.ModelId;
        UserDataChange known;
        if (!changes.TryGetValue(key, out known) || known.Id < change.Id)
        {
            changes[key] = change;
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (UserDataChange change in changes.Values)
        {
            if (!dict.ContainsKey(change.ModelType))
            {
                dict.Add(change.ModelType, new List<object>());
            }
            ((List<object>)dict[change.ModelType]).Add(change.ToDict());
        }
        return dict;
    }

    public string Serialize()
    {
        return MiniJSON.Json.Serialize(ToDict());
    }
}
