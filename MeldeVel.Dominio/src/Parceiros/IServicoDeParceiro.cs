using System.Collections.Generic;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.TiposDeEndereco;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// Partner service used to prepare and validate electronic payments and to query partners and
    /// contacts.
    /// </summary>
    public interface IServicoDeParceiro
    {
        /// <summary>
        /// Loads partners together with the address and tax data for the given address type,
        /// limited to the listed codes.
        /// </summary>
        List<Parceiro> ObterParceirosComEnderecoEDadosFiscais(TipoDeEnderecoEnum tipoDeEnderecoEnum, List<string> listaDeCodigosDeParceiros);

        /// <summary>
        /// Valida se o CNPJ ou CPF do parceiro é válido para realizar pagamento eletrônico.
        /// </summary>
        /// <param name="parceiro">Objeto do parceiro que está tentando realizar o pagamento.</param>
        /// <returns>Retorna o resultado da validação de CNPJ ou CPF.</returns>
        bool ValidaCnpjParaPagamentoEletronico(Parceiro parceiro);

        /// <summary>
        /// Valida se foi cadastro país, Estado e município no tipo de endereço selecionado.
        /// </summary>
        /// <param name="tipoDeEnderecoEnum">TipoDeEndereco que está sendo usado para validar o endereço.</param>
        /// <param name="parceiro">Objeto do parceiro que está tentando realizar o pagamento.</param>
        /// <returns>Retorna o resultado da validação de endereço.</returns>
        bool ValidaEnderecoParaPagamentoEletronico(TipoDeEnderecoEnum tipoDeEnderecoEnum, Parceiro parceiro);

        /// <summary>
        /// Método utilizado para retornar uma lista de parceiros filtrado por tipo de parceiro
        /// </summary>
        /// <param name="tipoDeParceiro"></param>
        /// <returns></returns>
        List<Parceiro> ObterPorTipo(TipoDeParceiro tipoDeParceiro, string bancoDeDados = null);

        /// <summary>
        /// Retorna uma lsita de Parcieros com os contatos
        /// </summary>
        /// <param name="listaDeCodigosDeParceiros"></param>
        /// <returns></returns>
        List<Parceiro> ObterParceirosComContatos(List<string> listaDeCodigosDeParceiros);

        /// <summary>
        /// Retorna os Parceiros usando os filtros passados por parametro
        /// </summary>
        /// <param name="filtro"></param>
        /// <returns></returns>
        List<Parceiro> ObterPor(FiltroParceiro filtro);

        /// <summary>
        /// Retorna os parceiros pelos codigos
        /// </summary>
        /// <param name="codigos"></param>
        /// <returns></returns>
        List<Parceiro> ObterPorCodigos(List<string> codigos);

        /// <summary>
        /// Contact query for general use; ObterContatosParaApiPor serves the API.
        /// </summary>
        List<ParceiroContato> ObterContatosPor(FIltroParceiroContato filtro);

        ParceiroContato ObterContatoPor(int contatoId);
        /// <summary>
        /// Takes a list of CNPJs, so several partners can be fetched in a single call.
        /// </summary>
        List<Parceiro> ObterPorCnpj(List<string> cnpjs);
        void Incluir(Parceiro parceiro);
        void Remover(Parceiro parceiro);
        List<ParceiroContato> ObterContatosParaApiPor(FIltroParceiroContato filtro);
    }
}
