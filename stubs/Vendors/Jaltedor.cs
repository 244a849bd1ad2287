// Stand-in for the vendor plug-in in namespace jp.co.jaltedor: src only imports its namespace
// (UIManager.cs) and uses nothing from it; this type makes the namespace importable.
namespace jp.co.jaltedor
{
    public static class Jaltedor { }
}
