/*
 * Declares the received-charge service. CriarEncargos builds the charges for one boleto from its
 * installments, a bank return occurrence, the DocumentoDoSap, the return origin and reference, and
 * the branch id and CNPJ. Incluir takes that resulting list. ObterPor queries through any number
 * of filters.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public interface IServicoDeEncargoRecebido
    {
        List<EncargoRecebido> CriarEncargos(BoletoDeCobranca boleto, List<BoletoDeCobrancaParcela> parcelasDoBoleto,
            RetornoCobrancaOcorrencia ocorrencia, DocumentoDoSap documentoDoSap, OrigemDoRetornoEnum origemDoRetorno, string referenciaDoRetorno, int filialId, string cnpjDaFilial);
        void Incluir(List<EncargoRecebido> encargos);
        List<EncargoRecebido> ObterPor(params IFiltraEncargoRecebido[] filtros);
        /// <summary>
        /// This method takes codes, a new status and a reason, but no user or date, both of which
        /// the repository's AtualizarStatus requires.
        /// </summary>
        void AlterarStatus(List<int> codigos, StatusDeEncargoRecebidoEnum novoStatus, string motivo);
    }
}
