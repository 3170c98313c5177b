/*
 * Reads a bank payment return file in the 240-position layout and turns it into one ContaCorrente
 * holding a list of TransacaoDePagamento. FileHelpers' MultiRecordEngine, built in
 * CrieEngineDeGeracaoDoArquivo, calls RecordSelector once per line, and the selector picks a
 * record type from the bank prefix, the record-type character at index 7 and the segment letter at
 * index 13. When the selector meets a lot header it stores that lot's launch form in
 * _formaDeLancamentoDoLote, and this later decides whether the lot's B segments are typed as plain
 * or Pix, so lines must be selected in file order. ConvertaListaDeRegistrosEmContaCorrente then
 * fills the account from the file header and, for each lot header, turns the A, J, O, N1 and N2
 * details into transactions. Each transaction gets the authentication from its matching Z segment,
 * and A details also take data from their matching B or B Pix segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240
{
    /// <summary>
    /// The class supplies the record engine, the line-to-type rule and the conversion into
    /// ContaCorrente. It carries parsing state in _formaDeLancamentoDoLote, so each file's lines
    /// must pass through one instance in order.
    /// </summary>
    public class RetornoBancoAsaPag240 : BaseLeitorDeArquivosDeRetorno
    {
        /// <summary>
        /// These are launch-form codes read from a lot header. When the lot's code equals either
        /// one, that lot's B segments are typed as BancoAsaPag240SegmentoBPix. Any other code, or
        /// null before any lot header is seen, yields BancoAsaPag240SegmentoB.
        /// </summary>
        private const String FormaDeLancamentoPixTransferencia = "45";
        private const String FormaDeLancamentoPixQrCode = "47";
        /// <summary>
        /// Holds the form code of the lot header most recently classified by RecordSelector. Only
        /// ValidaHeaders writes it and nothing clears it, so it keeps its value after a lot ends
        /// until the next lot header replaces it.
        /// </summary>
        private String? _formaDeLancamentoDoLote;


        /// <summary>
        /// Assigns this bank's 240-position payment layout object to the inherited LayoutBancario
        /// property.
        /// </summary>
        public RetornoBancoAsaPag240()
        {
            LayoutBancario = new BancoAsaPag240Layout();
        }

        /// <summary>
        /// Any type that RecordSelector returns must appear in this list for the engine to create
        /// records of that type, so a new segment needs both a selector check and an entry here.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            List<Type> types = new()
            {
                typeof(BancoAsaPag240HeaderArquivo), 
                typeof(BancoAsaPag240TrailerDeArquivo),
                typeof(BancoAsaPag240HeaderLote), 
                typeof(BancoAsaPag240TrailerDeLote),
                typeof(BancoAsaPag240SegmentoA), 
                typeof(BancoAsaPag240SegmentoB), 
                typeof(BancoAsaPag240SegmentoBPix),
                typeof(BancoAsaPag240SegmentoJ), 
                typeof(BancoAsaPag240SegmentoJ52), 
                typeof(BancoAsaPag240SegmentoJ52Pix),
                typeof(BancoAsaPag240SegmentoN1Gps), 
                typeof(BancoAsaPag240SegmentoN2Darf), 
                typeof(BancoAsaPag240SegmentoN3DarfSimples), 
                typeof(BancoAsaPag240SegmentoN4Gare),
                typeof(BancoAsaPag240SegmentoN5Ipva), 
                typeof(BancoAsaPag240SegmentoN6Dpvat), 
                typeof(BancoAsaPag240SegmentoN7Licenc),
                typeof(BancoAsaPag240SegmentoN8DarJ), 
                typeof(BancoAsaPag240SegmentoO), 
                typeof(BancoAsaPag240SegmentoW),
                typeof(BancoAsaPag240SegmentoZ)
            };

            // RecordSelector is passed as a delegate and runs during reading. Its writes to
            // _formaDeLancamentoDoLote therefore all happen before the conversion step below
            // receives the parsed array.
            return new MultiRecordEngine(RecordSelector, types.ToArray());
        }

        /// <summary>
        /// Walks the lots through their headers. Within each lot it adds transactions in the fixed
        /// order A, J, O, N1, N2, so the result is grouped by segment kind per lot rather than
        /// following line order. A detail whose LoteDeServico matches no lot header is never
        /// visited.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ContaCorrente contaCorrente = new();
            // SingleOrDefault returns null when there is no file header; PreencheHeader then
            // leaves the account fields untouched. It throws InvalidOperationException when the
            // array holds two or more file headers.
            BancoAsaPag240HeaderArquivo headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
        
            PreencheHeader(headerDoArquivo, contaCorrente);

            // Each helper below receives the whole record array plus this header's LoteDeServico,
            // and that lot number is the only key tying details to this header.
            IEnumerable<BancoAsaPag240HeaderLote> listaDeRegistrosHeaderLote = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            foreach (BancoAsaPag240HeaderLote registroHeaderLote in listaDeRegistrosHeaderLote)
            {
                List<BancoAsaPag240SegmentoA> listaDeRegistrosSegmentoA =
                    BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoA(listaDeRegistrosDoArquivoDeRetorno,
                        registroHeaderLote.LoteDeServico);
                DetalhesDeRegistroA(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosSegmentoA, contaCorrente);

                List<BancoAsaPag240SegmentoJ> listaDeRegistrosSegmentoJ =
                    BancoAsaPag240PixListaDetalhe.ObterDetalheSegmentoJ(listaDeRegistrosDoArquivoDeRetorno,
                        registroHeaderLote.LoteDeServico);
                DetalhesDeRegistroJ(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosSegmentoJ, contaCorrente);

                List<BancoAsaPag240SegmentoO> listaDeRegistrosSegmentoO =
                    BancoAsaPag240PixListaDetalhe.ObterDetalheSegmentoO(listaDeRegistrosDoArquivoDeRetorno,
                        registroHeaderLote.LoteDeServico);
                DetalhesDeRegistroO(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosSegmentoO, contaCorrente);

                List<BancoAsaPag240SegmentoN1Gps> listaDeRegistrosSegmentoN1 =
                    BancoAsaPag240PixListaDetalhe.ObterDetalheSegmentoN1(listaDeRegistrosDoArquivoDeRetorno,
                        registroHeaderLote.LoteDeServico);
                DetalhesDeRegistroN1(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosSegmentoN1, contaCorrente);

                List<BancoAsaPag240SegmentoN2Darf> listaDeRegistrosSegmentoN2 =
                    BancoAsaPag240PixListaDetalhe.ObterDetalheSegmentoN2(listaDeRegistrosDoArquivoDeRetorno,
                        registroHeaderLote.LoteDeServico);
                DetalhesDeRegistroN2(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosSegmentoN2, contaCorrente);
            }
            return contaCorrente;
        }

        /// <summary>
        /// Maps each N1 record to a Tributos payment. Unlike the other mappers it sets no
        /// DataDeVencimento, and it strips leading zeros from the company document number: "000123"
        /// becomes "123", and "0000" becomes an empty string.
        /// </summary>
        private void DetalhesDeRegistroN1(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<BancoAsaPag240SegmentoN1Gps> listaDeRegitrosN1, ContaCorrente contaCorrente)
        {
            foreach (BancoAsaPag240SegmentoN1Gps registroN1 in listaDeRegitrosN1)
            {
                // The Z segment is found by the detail's lot and its sequence number within the
                // lot. Its single AutenticacaoBancariaProtocolo value fills both the
                // authentication and the protocol, and both become empty strings when no Z segment
                // matches.
                BancoAsaPag240SegmentoZ? registroZ = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoZ(
                    listaDeRegistrosDoArquivoDeRetorno, registroN1.LoteDeServico,
                    registroN1.NumeroSequencialDoRegistroNoLote);
                // The list is used without a null check, so ContaCorrente must already hold a
                // non-null ListaDePagamentos; nothing in this class creates one.
                List<TransacaoDePagamento>? listaDePagamentos = contaCorrente.ListaDePagamentos;
                // Convert.ToInt32 turns a null instruction code into 0. Text that is not a number
                // throws FormatException, which aborts the whole conversion. TipoDeMovimento is
                // cast straight to the generic enum, so an unmatched number produces an undefined
                // enum value instead of an error.
                listaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroN1.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroN1
                            .CodigoDaInstrucaoDeMovimento),
                    Cedente = new EntidadeBancaria
                    {
                        Nome = (registroN1.NomeDoContribuinte ?? "")
                    },
                    ValorDoPagamento = registroN1.ValorDoTotalDoPagamento,
                    DataDePagamento = registroN1.DataDoPagamento,
                    AutenticacaoDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    ProtocoloDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    OcorrenciasDeRetorno = registroN1.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    TipoDePagamento = EnumTipoDePagamentoGenerico.Tributos,
                    NossoNumero = "",
                    SeuNumero = (registroN1.NumeroDoDocumentoEmpresa?.TrimStart('0') ?? "")
                });
            }
        }

        /// <summary>
        /// J records become Fornecedores payments. TipoDeMovimento passes through the
        /// To&lt;int&gt;() extension before the cast, while the other mappers cast it directly.
        /// SeuNumero keeps any leading zeros.
        /// </summary>
        private static void DetalhesDeRegistroJ(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<BancoAsaPag240SegmentoJ> listaDeRegitrosJ, ContaCorrente contaCorrente)
        {
            foreach (var registroJ in listaDeRegitrosJ)
            {
                // Z lookup works as in DetalhesDeRegistroN1: a missing Z segment leaves both
                // authentication fields as empty strings.
                BancoAsaPag240SegmentoZ? registroZ = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoZ(
                    listaDeRegistrosDoArquivoDeRetorno, registroJ.LoteDeServico,
                    registroJ.NumeroSequencialDoRegistroNoLote);
                List<TransacaoDePagamento>? listaDePagamentos = contaCorrente.ListaDePagamentos;
                listaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento =
                        (EnumTiposDeMovimentoGenerico)registroJ.TipoDeMovimento.To<int>(),
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroJ
                            .CodigoDaInstrucaoParaMovimento),
                    Cedente = new EntidadeBancaria
                    {
                        Nome = (registroJ.NomeDoCedente ?? "")
                    },
                    DataDeVencimento = registroJ.DataDoVencimento,
                    ValorDoPagamento = registroJ.ValorDoPagamento,
                    DataDePagamento = registroJ.DataDoPagamento,
                    AutenticacaoDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    ProtocoloDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    OcorrenciasDeRetorno = registroJ.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    TipoDePagamento = EnumTipoDePagamentoGenerico.Fornecedores,
                    NossoNumero = "",
                    SeuNumero = (registroJ.NumeroDoDocumentoEmpresa ?? "")
                });
            }
        }

        /// <summary>
        /// O records become Tributos payments. The payee name comes from
        /// NomeDaConcessionariaOuOrgaoPublico and the due date from DataDoVencimento, and SeuNumero
        /// keeps its leading zeros.
        /// </summary>
        private static void DetalhesDeRegistroO(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<BancoAsaPag240SegmentoO> listaDeRegitrosO, ContaCorrente contaCorrente)
        {
            foreach (var registroO in listaDeRegitrosO)
            {
                BancoAsaPag240SegmentoZ? registroZ = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoZ(
                    listaDeRegistrosDoArquivoDeRetorno, registroO.LoteDeServico,
                    registroO.NumeroSequencialDoRegistroNoLote);
                List<TransacaoDePagamento>? listaDePagamentos = contaCorrente.ListaDePagamentos;
                listaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroO.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroO
                            .CodigoDaInstrucaoDeMovimento),
                    Cedente = new EntidadeBancaria
                    {
                        Nome = (registroO.NomeDaConcessionariaOuOrgaoPublico ?? "")
                    },
                    DataDeVencimento = registroO.DataDoVencimento,
                    ValorDoPagamento = registroO.ValorDoPagamento,
                    DataDePagamento = registroO.DataDoPagamento,
                    AutenticacaoDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    ProtocoloDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    OcorrenciasDeRetorno = registroO.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    TipoDePagamento = EnumTipoDePagamentoGenerico.Tributos,
                    NossoNumero = "",
                    SeuNumero = (registroO.NumeroDoDocumentoEmpresa ?? "")
                });
            }
        }

        /// <summary>
        /// N2 records become Tributos payments with the taxpayer name as Cedente. Unlike N1 they
        /// carry DataDeVencimento, and SeuNumero keeps its leading zeros.
        /// </summary>
        private static void DetalhesDeRegistroN2(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<BancoAsaPag240SegmentoN2Darf> listaDeRegitrosN2, ContaCorrente contaCorrente)
        {
            foreach (var registroN2 in listaDeRegitrosN2)
            {
                var registroZ = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoZ(
                    listaDeRegistrosDoArquivoDeRetorno, registroN2.LoteDeServico,
                    registroN2.NumeroSequencialDoRegistroNoLote);
                List<TransacaoDePagamento>? listaDePagamentos = contaCorrente.ListaDePagamentos;
                listaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroN2.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroN2
                            .CodigoDaInstrucaoDeMovimento),
                    Cedente = new EntidadeBancaria
                    {
                        Nome = (registroN2.NomeDoContribuinte ?? "")
                    },
                    DataDeVencimento = registroN2.DataDeVencimento,
                    ValorDoPagamento = registroN2.ValorDoTotalDoPagamento,
                    DataDePagamento = registroN2.DataDoPagamento,
                    AutenticacaoDoPagamento =
                        (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    ProtocoloDoPagamento =
                        (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    OcorrenciasDeRetorno = registroN2.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    TipoDePagamento = EnumTipoDePagamentoGenerico.Tributos,
                    NossoNumero = "",
                    SeuNumero = (registroN2.NumeroDoDocumentoEmpresa ?? "")
                });
            }
        }

        /// <summary>
        /// Selects lot headers by exact runtime type, so subclasses would not match. ToList takes a
        /// snapshot, which is the sequence the conversion loop iterates.
        /// </summary>
        private static IEnumerable<BancoAsaPag240HeaderLote> ObterRegistroDeLoteDoArquivo(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            return listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(BancoAsaPag240HeaderLote))
                .Cast<BancoAsaPag240HeaderLote>().ToList();
        }

        /// <summary>
        /// Matches by exact runtime type, like the lot-header lookup, and is nullable because the
        /// file may lack a header line.
        /// </summary>
        private static BancoAsaPag240HeaderArquivo? BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            return listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(BancoAsaPag240HeaderArquivo))
                .Cast<BancoAsaPag240HeaderArquivo>().SingleOrDefault();
        }

        /// <summary>
        /// Copies the file header's company and account identification into the account. A null
        /// header returns early and leaves every field unchanged.
        /// </summary>
        private static void PreencheHeader(BancoAsaPag240HeaderArquivo? headerDoArquivo, ContaCorrente contaCorrente)
        {
            if (headerDoArquivo == null)
                return;

            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
            // The numeric inscription type is cast directly to EnumTipoDeInscricaoGenerico, so the
            // generic enum values must line up with the file's codes.
            contaCorrente.Sacado.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)headerDoArquivo.TipoDeInscricaoDaEmpresa;
            contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroDeInscricaoDaEmpresa;
            contaCorrente.NumeroDoConvenio = headerDoArquivo.NumeroConvenio;
            contaCorrente.Sacado.Nome = headerDoArquivo.NomeDaEmpresa;
            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.NumeroDaContaCorrente;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.AgenciaMantenedoraDaConta;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaConta = headerDoArquivo.DigitoVerificadorConta;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia = headerDoArquivo.DigitoVerificadorDaAgencia;
            // CodigoDaRemessaOuRetorno is copied without conversion.
            contaCorrente.CodigoDeOrigemDoArquivo = (headerDoArquivo.CodigoDaRemessaOuRetorno);
        }

        /// <summary>
        /// A records build the transaction around the favoured party's own account data.
        /// TipoDePagamento is not set here, and Cedente is assigned only later, from a B or B Pix
        /// segment.
        /// </summary>
        private void DetalhesDeRegistroA(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<BancoAsaPag240SegmentoA> listaDeRegistrosA, ContaCorrente contaCorrente)
        {
            foreach (var registroA in listaDeRegistrosA)
            {
                var registroZ = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoZ(
                    listaDeRegistrosDoArquivoDeRetorno, registroA.LoteDeServico,
                    registroA.NumeroSequencialDoRegistroNoLote);
                var transacao = new TransacaoDePagamento
                {
                    NumeroDaConta = new IdentificacaoDaContaCorrente
                    {
                        NumeroDaConta = registroA.NumeroDaContaCorrente,
                        CodigoDoBanco = registroA.CodigoDoBanco,
                        NumeroDaAgencia = registroA.AgenciaMantenedoraDaConta,
                        DigitoVerificadorDaAgencia = registroA.DigitoVerificadorDaAgencia,
                        DigitoVerificadorDaConta = registroA.DigitoVerificadorDaConta
                    },
                    DataDePagamento = registroA.DataDoPagamento,
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroA.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroA.CodigoDaInstrucaoParaMovimento),
                    ValorDoPagamento = registroA.ValorDoPagamento,
                    NomeDoFavorecido = registroA.NomeDoFavorecido,
                    AutenticacaoDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    ProtocoloDoPagamento = (registroZ?.AutenticacaoBancariaProtocolo ?? ""),
                    OcorrenciasDeRetorno = registroA.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    SeuNumero = (registroA.NumeroDoDocumentoDoCliente ?? "")
                };

                // Enriches the same transaction object in place, using the B segment that has A's
                // lot and sequence number.
                PreencherOcorrenciaComRegistroB(listaDeRegistrosDoArquivoDeRetorno, registroA, transacao);
                contaCorrente.ListaDePagamentos.Add(transacao);
            }
        }

        /// <summary>
        /// Tries the plain B segment first and then the Pix B, and applies at most one of them.
        /// RecordSelector types all B lines of a lot as one kind, based on the lot header, so
        /// normally only one of the two lookups can find a record.
        /// </summary>
        private void PreencherOcorrenciaComRegistroB(object[] listaDeRegistrosDoArquivoDeRetorno,
            BancoAsaPag240SegmentoA registroA, TransacaoDePagamento transacao)
        {
            var registroB = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoB(listaDeRegistrosDoArquivoDeRetorno,
                registroA.LoteDeServico, registroA.NumeroSequencialDoRegistroNoLote);
            if (registroB != null)
            {
                // Replaces Cedente with a new entity that holds only the inscription type; no name
                // is copied from B.
                transacao.Cedente = new EntidadeBancaria
                {
                    TipoDeInscricao = (EnumTipoDeInscricaoGenerico)registroB.TipoDeInscricaoDoFavorecido
                };

                transacao.ValorDaMora = registroB.ValorDaMora;
                transacao.ValorDaMulta = registroB.ValorDaMulta;
                transacao.ValorDoAbatimento = registroB.ValorDoAbatimento;
                transacao.ValorDoDocumento = registroB.ValorDoDocumento;
                transacao.ValorDoDesconto = registroB.ValorDoDesconto;
                // A B due date equal to DateTime.MinValue counts as absent. For example, if B
                // carries DateTime.MinValue and A's payment date is P, DataDeVencimento becomes P.
                // Otherwise B's date is used unchanged.
                transacao.DataDeVencimento = ((registroB.DataDoVencimento == DateTime.MinValue)
                    ? registroA.DataDoPagamento
                    : registroB.DataDoVencimento);
            }
            else
            {
                var registroBPix = BancoAsaPag240PixListaDetalhe.BuscarDetalheSegmentoBPix(
                    listaDeRegistrosDoArquivoDeRetorno,
                    registroA.LoteDeServico, registroA.NumeroSequencialDoRegistroNoLote);
                // With no B of either kind the transaction keeps only what DetalhesDeRegistroA
                // set, and Cedente is not assigned by this method.
                if (registroBPix == null)
                    return;
                transacao.Cedente = new EntidadeBancaria
                {
                    TipoDeInscricao = (EnumTipoDeInscricaoGenerico)registroBPix.TipoDeInscricaoDoFavorecido
                };
                // TxIdPix and ChavePix are only set on this branch, so plain-B transactions leave
                // them unassigned.
                transacao.TxIdPix = registroBPix.TxIdPix;
                transacao.ChavePix = registroBPix.ChavePix;
            }
        }

        /// <summary>
        /// The engine calls this for every line. It checks headers, then details, then trailers,
        /// and the first match wins. A lot header precedes its details in the file, so when a B
        /// line arrives the field already holds that lot's form.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out Type type))
                return type;

            if (ValidaDetalhes(recordString, out Type type1))
                return type1;

            if (ValidaTrailes(recordString, out Type recordSelector1))
                return recordSelector1;

            // Any line that matches none of the checks throws here, carrying the whole line in the
            // message, so an unrecognized line ends the read instead of being skipped.
            throw new Exception("Layout não identificado ou não suportado pelo sistema\n" +
                                $"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        /// <summary>
        /// Decides between lot trailer and file trailer; the two checks cannot overlap. A lot
        /// trailer has '5' at index 7, while "59499999" has '9' there.
        /// </summary>
        private static bool ValidaTrailes(string recordString, out Type recordSelector1)
        {
            if (SeForBancoLote(recordString))
            {
                recordSelector1 = typeof(BancoAsaPag240TrailerDeLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(BancoAsaPag240TrailerDeArquivo);
                return true;
            }

            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// Detects the file trailer by prefix, for example "59499999…". This is only reached after
        /// the header and detail checks have failed.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("59499999");
        }

        /// <summary>
        /// Requires the bank prefix "594" at indices 0–2 and '5' at index 7, for example
        /// "59400015…".
        /// </summary>
        private static bool SeForBancoLote(string recordString)
        {
            return recordString.Substring(0, 3) == "594" && recordString.Substring(7, 1) == "5";
        }

        /// <summary>
        /// An instance method because the B and B Pix checks read _formaDeLancamentoDoLote. Checks
        /// run in the order written and the first true one sets the type.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            // A segments need only the common detail check plus 'A' at index 13.
            if (SeForSegmentoA(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoA);
                return true;
            }

            // B and B Pix share the letter 'B' at index 13 and are told apart only by the current
            // lot's form code.
            if (SeForSegmentoB(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoB);
                return true;
            }

            if (SeForSegmentoBPix(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoBPix);
                return true;
            }

            // J and J52 share 'J' at index 13 and split on indices 17–18. "52" there gives J52,
            // and any other pair gives J.
            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoJ);
                return true;
            }

            if (SeForSegmentoJ52(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoJ52);
                return true;
            }

            if (SeForSegmentoJ52Pix(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoJ52Pix);
                return true;
            }

            if (SeForSegmentoO(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoO);
                return true;
            }

            // N1 and N2 share 'N' at index 13 and differ by the two characters at indices 132–133.
            // "17" gives N1, and "16" or "18" gives N2. Any other pair leaves the N line
            // unmatched, so it ends in RecordSelector's exception.
            if (SeForSegmentoN1(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoN1Gps);
                return true;
            }

            if (SeForSegmentoN2(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoN2Darf);
                return true;
            }

            // Z segments are typed here so the mappers can later look them up by lot and sequence
            // number.
            if (SeForSegmentoZ(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoZ);
                return true;
            }

            if (SeForSegmentoW(recordString))
            {
                type1 = typeof(BancoAsaPag240SegmentoW);
                return true;
            }

            // Signals no match so that RecordSelector goes on to the trailer checks.
            type1 = null;
            return false;
        }

        /// <summary>
        /// Substring(132, 2) needs a line of at least 134 characters or it throws
        /// ArgumentOutOfRangeException. Because both sides are two characters long, Contains
        /// behaves like equality here.
        /// </summary>
        private static bool SeForSegmentoN1(string recordString)
            => (SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "N" &&
                recordString.Substring(132, 2).Contains("17"));

        private static bool SeForSegmentoZ(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "Z";
        }

        /// <summary>
        /// When _formaDeLancamentoDoLote is null, for example for a B line before any lot header,
        /// this check is true and the line becomes a plain B.
        /// </summary>
        private bool SeForSegmentoB(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "B" &&
                   _formaDeLancamentoDoLote != FormaDeLancamentoPixTransferencia &&
                   _formaDeLancamentoDoLote != FormaDeLancamentoPixQrCode;
        }

        /// <summary>
        /// True only when the last lot header's form equals one of the two Pix constants.
        /// </summary>
        private bool SeForSegmentoBPix(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "B" &&
                   (_formaDeLancamentoDoLote == FormaDeLancamentoPixTransferencia ||
                    _formaDeLancamentoDoLote == FormaDeLancamentoPixQrCode);
        }

        private static bool SeForSegmentoA(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "A";
        }

        /// <summary>
        /// The "// Lote 2" notes refer to the Lote2 record namespace imported above.
        /// </summary>
        private static bool SeForSegmentoJ(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) != "52"; // Lote 2
        }

        private static bool SeForSegmentoJ52(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) == "52"; // Lote 2
        }

        private static bool SeForSegmentoJ52Pix(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) == "52"; // Lote 2
        }

        private static bool SeForSegmentoO(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "O";
        }

        private static bool SeForSegmentoW(string recordString)
        {
            return SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "W";
        }

        /// <summary>
        /// Matches the codes "16" and "18"; "17" belongs to N1, so the two N checks never both
        /// succeed.
        /// </summary>
        private static bool SeForSegmentoN2(string recordString)
        {
            return (SeForBancoBancoAsaTipoRegistro(recordString) && recordString.Substring(13, 1) == "N" &&
                    (recordString.Substring(132, 2).Contains("16") ||
                     recordString.Substring(132, 2).Contains("18")));
        }

        /// <summary>
        /// This is the shared detail test: bank prefix "594" at indices 0–2 and '3' at index 7. For
        /// example, a line beginning "5940001300001A" passes with '3' at index 7 and is then an A
        /// segment through index 13.
        /// </summary>
        private static bool SeForBancoBancoAsaTipoRegistro(string recordString)
        {
            return (recordString.Substring(0, 3) == "594" && recordString.Substring(7, 1) == "3");
        }

        /// <summary>
        /// An instance method because the lot-header branch writes _formaDeLancamentoDoLote, the
        /// state the B and B Pix checks read next.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoAsaPag240HeaderArquivo);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                // Stores indices 11–12 of the lot header before returning, for example "45" when
                // the lot uses FormaDeLancamentoPixTransferencia. Every later B line is classified
                // with this value until the next lot header.
                _formaDeLancamentoDoLote = recordString.Substring(11, 2);
                type = typeof(BancoAsaPag240HeaderLote);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Checks only that indices 7–8 equal "1C", with no bank prefix. A line shorter than 9
        /// characters throws ArgumentOutOfRangeException here, before any later check runs.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString)
        {
            return recordString.Substring(7, 2) == "1C";
        }

        /// <summary>
        /// The file header is recognised by the prefix "59400000", which is the bank code followed
        /// by zeros.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("59400000");
        }
    }
}
