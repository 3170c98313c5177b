// Stand-in for Nancy (a small module host on HttpListener): the module's builder of answers.
namespace Nancy
{
    public interface IResponseFormatter
    {
        NancyContext Context { get; }
    }

    internal class DefaultResponseFormatter : IResponseFormatter
    {
        private readonly NancyModule _module;

        public DefaultResponseFormatter(NancyModule module)
        {
            _module = module;
        }

        public NancyContext Context => _module.Context;
    }
}
