// Stand-in for Boomlagoon JSON (namespace Boomlagoon.JSON): src only imports its namespace; this type
// makes the namespace importable.
namespace Boomlagoon.JSON
{
    public class JSONObject { }
}
