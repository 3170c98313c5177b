/*
 * Builds the ordered records of a BS2 payment remittance: one header, one detail per TED,
 * account-credit or Pix payment, and one trailer. CrieListaDeRegistros adds the header first and
 * keeps its reference. AdicioneDetalhe appends the details and then writes the count and total
 * back into that same header object. AdicioneTrailer then recounts and re-sums the detail records
 * already in the list. Payment data comes from the inherited ContaCorrente and its
 * ListaDePagamentos.
 */
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv
{
    /// <summary>
    /// Este arquivo possui todo o conteúdo necessário para gerar um (n) arquivo(s) efetivo(s) de remessa de pagamentos, a ser enviado(s) ao Banco BS2 através
    /// de nosso Sistema. Contém todos os métodos e propriedades necessárias para tal.
    /// </summary>
    public class RemessaBancoBs2PagCsv : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Written unchanged as CodigoAgenciaDebito on every detail line.
        /// </summary>
        private const string AgenciaDeDebito = "0001";

        /// <summary>
        /// Cria uma nova instância de uma classe especializada na geração de REMESSA para pagamentos do Banco BS2 conforme layout fornecido pelo Banco.
        /// </summary>
        public RemessaBancoBs2PagCsv()
        {
            LayoutBancario = new BancoBs2PagCsvLayout();
        }

        /// <summary>
        /// Informa a engine que vai manipular os registros do arquivo no momento da geração da Remessa.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new FileHelpers.MultiRecordEngine(typeof(BancoBs2PagCsvHeader), typeof(BancoBs2PagCsvDetalhe1), typeof(BancoBs2PagCsvTrailer));

        /// <summary>
        /// Converte uma lista de <see cref="TransacaoDePagamento"/> de qualquer forma de pagamento em uma lista de registros de remessa de pagamento.
        /// </summary>
        /// <returns>A lista de registros de remessa de pagamentos a ser utilizada para gerar o arquivo de remessa de pagamentos.</returns>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            // Kept as object because header, detail and trailer types share one list, and the list
            // order is the line order of the file.
            var listaDeRegistros = new List<object>();

            var csvHeader = ObterRegistroHeader();
            // The header is added before its totals exist. AdicioneDetalhe later sets them on this
            // same object, so this entry ends up holding the final values.
            listaDeRegistros.Add(csvHeader);

            AdicioneDetalhe(listaDeRegistros, csvHeader);

            // Must run after AdicioneDetalhe, because the trailer counts and sums the detail
            // records already in the list. With no eligible payments the file still gets a header
            // and a trailer, both with zero count and value.
            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        /// Appends one detail per eligible payment, then writes the final count and summed value
        /// into the header passed in.
        /// </summary>
        private void AdicioneDetalhe(List<object> listaDeRegistros, BancoBs2PagCsvHeader csvHeader)
        {
            // Only payments in these five modalities become details. Any other modality in
            // ListaDePagamentos is left out of the file and out of both totals.
            var transacoesDesseRegistro = new[]
                                          {
                                              EnumModalidadesDePagamentoGenerico.TedCip,
                                              EnumModalidadesDePagamentoGenerico.TedStr,
                                              EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                                              EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                                              EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco
                                          };
            var filtroModalidadeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // Shared across all groups, so numbering runs 1..n over the whole file, not per group.
            var sequencial = 0;
            var valorTotalPagamento = 0.00m;

            // Returning here leaves the header's total and count at their default of zero.
            if (!filtroModalidadeTransacoesDePagamento.Any())
                return;

            // GroupBy orders groups by the first payment of each key and keeps list order inside
            // each group. Example: A (TedStr), B (PixTransferenciaOutroBanco), C (TedStr), all
            // with the same TipoDePagamento, are numbered A=1, C=2, B=3.
            var transacoesDePagamentoAgrupadaPorModalidadeETipo = filtroModalidadeTransacoesDePagamento
                .GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento })
                .ToList();

            foreach (var grupo in transacoesDePagamentoAgrupadaPorModalidadeETipo)
            {
                var listaDeTransacaoDoGrupo = grupo.ToList();

                foreach (var transacaoDePagamento in listaDeTransacaoDoGrupo)
                {
                    sequencial++;

                    var registroDeDetalhe = ObterRegistroDetalhe(sequencial, transacaoDePagamento);

                    listaDeRegistros.Add(registroDeDetalhe);

                    // The header total sums ValorDoDocumento, the same value each detail writes.
                    valorTotalPagamento += transacaoDePagamento.ValorDoDocumento;
                }
            }

            // Rounded once, after summing the unrounded values; the trailer instead sums the
            // already rounded detail values.
            csvHeader.ValorTotalDoPagamento = decimal.Round(valorTotalPagamento, 2);
            // After the loop, sequencial equals the number of details appended.
            csvHeader.NumeroTotalDePagamentos = sequencial;
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // Selects details by exact runtime type, so the header and any trailer entries are
            // skipped.
            var listaDeDetalhes = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoBs2PagCsvDetalhe1))
                .Cast<BancoBs2PagCsvDetalhe1>()
                .ToList();
            // Sum over an empty list is 0, so a file without details gets a zero trailer value.
            var valorTotalPagamento = listaDeDetalhes
                .Sum(x => x.ValorPagamento);
            var numeroTotalDePagamentos = listaDeDetalhes
                .Count();
            var csvTrailer = ObterRegistroTrailer();

            csvTrailer.NumeroDePagamentos = numeroTotalDePagamentos;
            csvTrailer.ValorPagamento = decimal.Round(valorTotalPagamento, 2);

            listaDeRegistros.Add(csvTrailer);
        }

        private BancoBs2PagCsvHeader ObterRegistroHeader()
        {
            // Local and reset on each call, so NumeroSequencial is 1 on every header this class
            // builds.
            var sequencial = 0;
            sequencial++;

            // CodigoDeRetorno is not set here, and the totals come later from AdicioneDetalhe. The
            // ?. on CnpjCpf leaves IdRemetente null when there is no document.
            var csvHeader = new BancoBs2PagCsvHeader { IdentificacaoDeLinha = "H",
                                                                                  IdArquivo = "1",
                                                                                  CodigoBancario = "218",
                                                                                  DataDeCriacao = ContaCorrente.DataEHoraDaRemessa,
                                                                                  NumeroSequencial = sequencial,
                                                                                  IdRemetente = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                                                                                  NomeRemetente = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };

            return csvHeader;
        }

        /// <summary>
        /// Fills one detail line. The same sequence number goes into both NumeroInicioDetalhe and
        /// NumeroFinalDetalhe. CodigoRetorno, CodigoCredenciadora, NumeroDeAutenticacaoDoPagamento
        /// and Filler stay unset.
        /// </summary>
        private BancoBs2PagCsvDetalhe1 ObterRegistroDetalhe(int sequencial, TransacaoDePagamento transacaoDePagamento)
        {
            var registro = new BancoBs2PagCsvDetalhe1();

            registro.IdentificacaoDeLinha = "D";
            registro.NumeroInicioDetalhe = sequencial;
            registro.DataDeOperacao = transacaoDePagamento.DataDePagamento;
            // Takes the payer's name as is, without the uppercasing and accent removal applied to
            // NomeRemetente and NomeBeneficiario.
            registro.OrigemRemetente = ContaCorrente.Sacado.Nome;
            registro.CodigoAgenciaDebito = AgenciaDeDebito;
            registro.NumeroContaDebito = GeraNumeroContaDebitoComDigito(ContaCorrente.NumeroDaConta);
            // Rounded per payment to two places; the trailer value is the sum of these rounded
            // amounts.
            registro.ValorPagamento = decimal.Round(transacaoDePagamento.ValorDoDocumento, 2);
            registro.CodigoBanco = transacaoDePagamento.ContaFavorecido.CodigoDoBanco;
            // Pads the agency to at least four digits: "00123" becomes "0123", "0000" becomes ""
            // and then "0000", and "12345" stays as is because PadLeft never truncates.
            registro.AgenciaCredito = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');
            // Account number and check digit are joined with no separator. Trim removes only outer
            // whitespace.
            registro.NumeroContaCredito = (transacaoDePagamento.ContaFavorecido.NumeroDaConta + transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta).Trim();

            registro.IdBeneficiario = ObterInscricaoDoFavorecido(transacaoDePagamento);
            registro.NomeBeneficiario =
                transacaoDePagamento.NomeDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            registro.CodigoFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
            registro.NumeroFinalDetalhe = sequencial;
            registro.TipoConta = ObterTiposDeConta(transacaoDePagamento.ContaFavorecido.TipoConta);
            registro.TipoDeChave = ObterTipoChavePix(transacaoDePagamento);
            registro.ChavePix = ObterChavePixFormatada(transacaoDePagamento);
            return registro;
        }

        /// <summary>
        /// Keeps the text before the first '-' of ContaCorrente's account number, strips spaces and
        /// leading zeros, and appends the check digit. Example: "0012345-6" with digit "6" gives
        /// "123456".
        /// </summary>
        private string GeraNumeroContaDebitoComDigito(Bancos.IdentificacaoDaContaCorrente numeroDaConta)
        {
            return ContaCorrente.NumeroDaConta.NumeroDaConta.Split('-')[0].Trim().TrimStart('0') + ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta;
        }

        /// <summary>
        /// Starts with only the line marker and date; AdicioneTrailer fills in the count and value.
        /// </summary>
        private BancoBs2PagCsvTrailer ObterRegistroTrailer() => new BancoBs2PagCsvTrailer
        {
            IdentificacaoDeLinha = "T",
            DataDeCriacao = ContaCorrente.DataEHoraDaRemessa,
        };

        /// <summary>
        /// Keeps the order of ListaDePagamentos. ToList makes a snapshot, so the filter is
        /// evaluated once rather than again for Any and for GroupBy.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) => ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();

        /// <summary>
        /// A third-party beneficiary takes its document from InscricaoTerceiro, otherwise it comes
        /// from the Cedente. Either way, a null document leaves IdBeneficiario null.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento) => transacaoDePagamento.BeneficiarioTerceiro
            ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos()
            : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();

        private string ObterTiposDeConta(MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum enumTipoDeConta)
        {
            // Savings maps to PP and payment account to PG; any other value, known or not, falls
            // back to CC.
            switch (enumTipoDeConta)
            {
                case MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum.ContaPoupanca:
                    return "PP";
                case MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum.ContaPagamento:
                    return "PG";
                case MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum.ContaCorrente:
                default:
                    return "CC";
            }
        }

        /// <summary>
        /// Gives the code for the TipoDeChave column. Any TipoChavePix outside the four cases
        /// yields an empty string, so that column is written empty.
        /// </summary>
        public string ObterTipoChavePix(TransacaoDePagamento transacaoDePagamento)
        {
            var retorno = string.Empty;

            switch (transacaoDePagamento.TipoChavePix)
            {
                case Bancos.TipoChavePixEnum.ChaveTelefone:
                    retorno = "03";
                    break;
                case Bancos.TipoChavePixEnum.ChaveEmail:
                    retorno = "04";
                    break;
                case Bancos.TipoChavePixEnum.ChaveCpfCnpj:
                    // Counts digits only. An 11-digit key, the CPF length (e.g. "123.456.789-09"),
                    // gives "01"; any other length, such as a 14-digit CNPJ, gives "02".
                    if (transacaoDePagamento.ChavePix.RetornaSomenteNumeros().Length == 11)
                        retorno = "01";
                    else
                        retorno = "02";
                    break;
                case Bancos.TipoChavePixEnum.ChaveAleatoria:
                    retorno = "05";
                    break;
            }
            return retorno;
        }

        /// <summary>
        /// Phone keys are cut to digits and given a country prefix, and CPF/CNPJ keys are cut to
        /// digits only. E-mail and random keys pass through unchanged, and any other key type gives
        /// an empty string.
        /// </summary>
        public string ObterChavePixFormatada(TransacaoDePagamento transacaoDePagamento)
        {
            var retorno = string.Empty;

            switch (transacaoDePagamento.TipoChavePix)
            {
                case Bancos.TipoChavePixEnum.ChaveTelefone:
                    retorno = AdicioanrDDI(transacaoDePagamento.ChavePix.RetornaSomenteNumeros());
                    break;
                case Bancos.TipoChavePixEnum.ChaveEmail:
                    retorno = transacaoDePagamento.ChavePix;
                    break;
                case Bancos.TipoChavePixEnum.ChaveCpfCnpj:
                    retorno = transacaoDePagamento.ChavePix.RetornaSomenteNumeros();
                    break;
                case Bancos.TipoChavePixEnum.ChaveAleatoria:
                    retorno = transacaoDePagamento.ChavePix;
                    break;
            }
            return retorno;
        }

        /// <summary>
        /// Adds a country prefix only when none is detected. "+55…" or "+1…" is returned as is,
        /// "5511987654321" becomes "+5511987654321", and "11987654321" becomes "+5511987654321".
        /// </summary>
        public string AdicioanrDDI(string telefone)
        {
            if (telefone.StartsWith("+1") || telefone.StartsWith("+55"))
            {
                return telefone;
            }
            else if (telefone.StartsWith("55"))
            {
                return "+" + telefone;
            }
            else
            {
                return "+55" + telefone;
            }
        }
    }

}
