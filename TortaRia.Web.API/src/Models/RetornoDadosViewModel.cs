/*
 * Generic holders that pack two to five values of any types into one object. Each level adds one
 * more Dados property by inheriting from the level below and passing the earlier arguments up
 * through base constructors. Because each level is a subclass, a five-value model can stand
 * wherever a two-value one is expected, showing only Dados1 and Dados2 there.
 */
namespace TortaRia.Web.API.Models
{
    /// <summary>
    /// Body of a successful answer that carries several values, in the order the action hands them.
    /// </summary>
    public class RetornoDadosViewModel<T1, T2>
    {
        public RetornoDadosViewModel(T1 dados1, T2 dados2)
        {
            Dados1 = dados1;
            Dados2 = dados2;
        }

        public T1 Dados1 { get; set; }

        public T2 Dados2 { get; set; }
    }

    /// <inheritdoc cref="RetornoDadosViewModel{T1,T2}"/>
    public class RetornoDadosViewModel<T1, T2, T3> : RetornoDadosViewModel<T1, T2>
    {
        /// <summary>
        /// The base call assigns Dados1 and Dados2, so this constructor only sets Dados3. The
        /// five-value level reaches the two-value constructor through three chained calls.
        /// </summary>
        public RetornoDadosViewModel(T1 dados1, T2 dados2, T3 dados3) : base(dados1, dados2)
        {
            Dados3 = dados3;
        }

        public T3 Dados3 { get; set; }
    }

    /// <inheritdoc cref="RetornoDadosViewModel{T1,T2}"/>
    public class RetornoDadosViewModel<T1, T2, T3, T4> : RetornoDadosViewModel<T1, T2, T3>
    {
        public RetornoDadosViewModel(T1 dados1, T2 dados2, T3 dados3, T4 dados4) : base(dados1, dados2, dados3)
        {
            Dados4 = dados4;
        }

        public T4 Dados4 { get; set; }
    }

    /// <inheritdoc cref="RetornoDadosViewModel{T1,T2}"/>
    public class RetornoDadosViewModel<T1, T2, T3, T4, T5> : RetornoDadosViewModel<T1, T2, T3, T4>
    {
        public RetornoDadosViewModel(T1 dados1, T2 dados2, T3 dados3, T4 dados4, T5 dados5) : base(dados1, dados2, dados3, dados4)
        {
            Dados5 = dados5;
        }

        public T5 Dados5 { get; set; }
    }
}
