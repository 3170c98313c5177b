using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// The ways a contract identifies its receipts (TipoDeIdentificadorDeComprovanteEnum), as value
    /// and description pairs for combo boxes.
    /// </summary>
    public interface ITodosTipoDeIdenticadorDeComprovante
    {
        List<KeyValuePair<int, string>> ObterTodos();
    }
}
