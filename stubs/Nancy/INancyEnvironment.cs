// Stand-in for Nancy (a small module host on HttpListener): the environment a response is serialised in.
namespace Nancy
{
    public interface INancyEnvironment
    {
    }

    internal class NancyEnvironment : INancyEnvironment
    {
    }
}
