// Stand-in for the AdMob Unity plug-in (namespace admob): src only imports its namespace; this type
// makes the namespace importable. No ad is ever shown.
namespace admob
{
    public class Admob { }
}
