/*
 * Builds the record list for a CNAB 400 payment remittance file and supplies a FileHelpers
 * MultiRecordEngine that knows its five record classes. CrieListaDeRegistros sets the order: one
 * header, then detail records for boleto-type, DOC/TED-type and PIX payments taken from
 * ContaCorrente.ListaDePagamentos, then one trailer. The trailer object is created first because
 * its NumSequencial field is the running line counter. The header and every detail read that
 * counter before it is advanced. The mapping helpers turn account and payment data into bank codes
 * and throw when a value has no mapping, which aborts the whole list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Enumeradores;
using MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;


namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos
{
    /// <summary>
    /// Per-run state lives in _traillerDoArquivo, and CrieListaDeRegistros replaces it on each
    /// call, so every generated list restarts its sequence at 1.
    /// </summary>
    public class RemessaSafraPagamentosCnab400 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Trailer record that also serves as the line counter. When it is finally appended, its
        /// own NumSequencial equals the total number of records, header and trailer included.
        /// </summary>
        private SafraPagamentosRemessaTraillerCnab400 _traillerDoArquivo;
        /// <summary>
        /// Starting sequence value; the header line is the one that receives it.
        /// </summary>
        private readonly int _codigoSequencialParaRegistroNoArquivo = 1;

        public RemessaSafraPagamentosCnab400()
        {
            LayoutBancario = new SafraPagamentosCnab400Layout();
        }

        /// <summary>
        /// Lists every record class the list from CrieListaDeRegistros can contain. The line order
        /// in the output follows that list, not the order of this array.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var registros = new[]
            {
                typeof(Safra400DetalhePagamentoBoleto),
                typeof(Safra400DetalhePagamentoDocTed),
                typeof(Safra400DetalhePagamentoPixTransferencia),
                typeof(SafraPagamentosRemessaTraillerCnab400),
                typeof(SafraPagamentosHeaderRemessaCnab400)
            };
            return new MultiRecordEngine(registros);
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            _traillerDoArquivo = new SafraPagamentosRemessaTraillerCnab400{ NumSequencial = _codigoSequencialParaRegistroNoArquivo };

            AdicioneHeader(listaDeRegistros);

            // Details are grouped as boletos, then DOC/TED, then PIX, whatever their order in
            // ListaDePagamentos. Within each group the list order is kept.
            AdicionaTransacoes(listaDeRegistros);

            // Must run last: it fills the totals and appends the same trailer object whose counter
            // the earlier steps advanced.
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            // The header is built while the counter still holds 1. The increment that follows
            // leaves 2 for the first detail.
            var registroDeHeader = ObterRegistroHeaderArquivo();
            _traillerDoArquivo.NumSequencial++;
            listaDeRegistros.Add(registroDeHeader);
        }

        private SafraPagamentosHeaderRemessaCnab400 ObterRegistroHeaderArquivo()
        {
            // The payer name is uppercased and stripped of accents and symbols. NumArquivo carries
            // the remittance number as text, and both flag fields are fixed at "N".
            return new SafraPagamentosHeaderRemessaCnab400
            {
                NumeroConta = ObterNumeroDaContaCorrente(ContaCorrente.NumeroDaConta),
                CodigoAgenciaCliente = ContaCorrente.NumeroDaConta.NumeroDaAgencia,
                NomeCliente = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGravacao = ContaCorrente.DataEHoraDaRemessa, 
                IndentCnpjCpf = "N",                                                                       
                NumArquivo = ContaCorrente.NumeroDaRemessa.ToString(),
                NumSequencial = ObterNumeroSequencial(),
                ValidaTrailler = "N"
            };
        }

        /// <summary>
        /// Formats the payer's own account as seven digits plus its check digit. Example: "12345-6"
        /// gives "0012345" + "6" = "00123456".
        /// </summary>
        private string ObterNumeroDaContaCorrente(IdentificacaoDaContaCorrente conta)
        {
            var numeroDaConta = conta.NumeroDaConta;
            // PadLeft followed by Substring(0, 7) yields exactly seven characters: shorter values
            // gain leading zeros, and longer ones keep only their first seven.
            var numeroDaContaSemDigito = numeroDaConta.Split('-')[0].RemovaEspacos().PadLeft(7, '0').Substring(0, 7);
            // The check digit is the text after the first '-' when there is one; otherwise it
            // falls back to DigitoVerificadorDaConta.
            var digitoIdentificacaoDaConta = numeroDaConta.Contains("-") ? numeroDaConta.Split('-')[1].RemovaEspacos() : conta.DigitoVerificadorDaConta;
            var numeroCompleto = numeroDaContaSemDigito + digitoIdentificacaoDaConta;
            return numeroCompleto;
        }

        /// <summary>
        /// Returns the current counter as text, because the header's sequence field is a string
        /// while the details take the int directly.
        /// </summary>
        private string ObterNumeroSequencial()
        {
            return _traillerDoArquivo.NumSequencial.ToString();
        }

        private void AdicionaTransacoes(List<object> listaDeRegistros)
        {
            AdicioneTransacoesPagamentoBoletos(listaDeRegistros);
            AdicioneTransacoesPagamentoDocTed(listaDeRegistros);
            AdicioneTransacoesPagamentoTransferenciaPix(listaDeRegistros);
        }

        private void AdicioneTransacoesPagamentoTransferenciaPix(List<object> listaDeRegistros)
        {
            // Only these two PIX modalities produce a PIX detail; a payment whose modality is in
            // none of the three groups gets no detail line.
            var modalidadesDePagamentoProcessadas = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco
            };

            var transacoesDoTipPix = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDePagamentoProcessadas);

            if (!transacoesDoTipPix.Any())
                return;

            foreach (var transacaoDePagamento in transacoesDoTipPix)
            {
                // NumCompromisso keeps only the digits of NumeroDoDocumento.
                var registroDetalhePagamentoPix = ObterPagamentoPix(transacaoDePagamento, transacaoDePagamento.NumeroDoDocumento.SomenteNumeros());

                // The detail copied the counter when it was built, so the increment must come
                // after ObterPagamentoPix. Reversing the two lines would skip a number and
                // misalign the trailer count.
                _traillerDoArquivo.NumSequencial++;
                listaDeRegistros.Add(registroDetalhePagamentoPix);
            }
        }

        /// <summary>
        /// Fills a PIX detail from the payer account and one payment. CodigoOcorrencia is always
        /// Inclusao here, whatever the payment's CodigoDeInstrucaoDeMovimento.
        /// </summary>
        private Safra400DetalhePagamentoPixTransferencia ObterPagamentoPix(TransacaoDePagamento transacaoDePagamento, string numeroCompromisso)
        {            
                // NumeroInscricaoFavorecido receives the supplier type code from
                // ObterTipoDeInscricaoFornecedor (1 for CPF, 2 for CNPJ). CodigoISPB looks up the
                // bank code left-padded to three characters and becomes null when the code is null
                // or the lookup returns null. ValorPagamento and ValorAutorizadoPag both take
                // ValorDoPagamento.
                var registroDeDetalhePagamento = new Safra400DetalhePagamentoPixTransferencia
            {
                NumSequencial = _traillerDoArquivo.NumSequencial,
                CodigoInscricao = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumInscricao = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Conta = ObterNumeroDaContaCorrente(ContaCorrente.NumeroDaConta),
                CodAgencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia,
                CodigoFornecedor = ObterCnpjOuCpfDoFornecedor(transacaoDePagamento),                 
                TipoDocumento = "PIX",              
                NumCompromisso = numeroCompromisso,
                NumeroInscricaoFavorecido = ObterTipoDeInscricaoFornecedor(transacaoDePagamento.Cedente.TipoDeInscricao),
                CodigoOperacao = "C",   
                CodigoOcorrencia = EnumTiposMovimentosPagamentosCnab400.Inclusao.To<int>(),
                SeuNumeroCompromisso = transacaoDePagamento.SeuNumero, 
                DataVencimento = transacaoDePagamento.DataDeVencimento,
                ValorPagamento = transacaoDePagamento.ValorDoPagamento,                 
                TipoPagamento = ConverteParaTipoPagmento(transacaoDePagamento),
                ChavePix = ObterChavePixDoFavorecido(transacaoDePagamento),    
                CodigoISPB = BancoIspb.ObterPor(transacaoDePagamento.ContaFavorecido.CodigoDoBanco?.PadLeft(3, '0'))?.CodigoIspb,
                TipoDeContaDestino = ObterTipoDeConta(transacaoDePagamento.ContaFavorecido),                                           
                NomeFornecedor = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),           
                Txid = transacaoDePagamento.TxIdPix,              
                DataPagamento = transacaoDePagamento.DataDePagamento,
                ValorAutorizadoPag = transacaoDePagamento.ValorDoPagamento,
                Moeda = "REAL",
                FormaIniciacao = "05"
            };

            return registroDeDetalhePagamento;
        }

        /// <summary>
        /// Concatenates bank, agency and account, padded to 3, 7 and 10 characters. Example: "1",
        /// "123", "4567" gives "001" + "0000123" + "0000004567". PadLeft never shortens, so longer
        /// parts lengthen the key. All three parts must be non-null.
        /// </summary>
        private string ObterChavePixDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            var conta = transacaoDePagamento.ContaFavorecido;
            var chavePix = conta.CodigoDoBanco.PadLeft(3, '0') + 
                            conta.NumeroDaAgencia.PadLeft(7, '0') + 
                            conta.NumeroDaConta.PadLeft(10, '0');
            return chavePix;
        }

        /// <summary>
        /// Maps checking to "01", payment account to "02" and savings to "03". Any other account
        /// type falls back to "01" instead of throwing.
        /// </summary>
        private string ObterTipoDeConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            switch (contaBancaria.TipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return "01";
                case TipoContaBancariaEnum.ContaPagamento:
                    return "02";
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "03";
                default:
                    return "01";
            }
        }

        /// <summary>
        /// When BeneficiarioTerceiro is set, the third party's registration number is used instead
        /// of the Cedente's. Either way, symbols are removed and null stays null.
        /// </summary>
        private string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                        ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos()
                        : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Same third-party choice as ObterInscricaoDoFavorecido, but it returns the payer-style
        /// type code (2 for CPF, 1 for CNPJ), which throws for other types.
        /// </summary>
        private string ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                        ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                        : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        private void AdicioneTransacoesPagamentoDocTed(List<object> listaDeRegistros)
        {
            // The nine account-credit and transfer modalities written as DOC/TED details.
            var modalidadesDePagamentoProcessadas = new[]
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
                EnumModalidadesDePagamentoGenerico.CartaoSalario,
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoDeAcerto,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime
            };
            var transacoesDoDocTed = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDePagamentoProcessadas);

            if (!transacoesDoDocTed.Any())
                return;

            foreach (var transacaoDePagamento in transacoesDoDocTed)
            {
                var registroDetalhePagamentoBoleto = ObterPagamentoTedDoc(transacaoDePagamento, transacaoDePagamento.NumeroDoDocumento.SomenteNumeros());

                // Same order as in the PIX loop: build with the current counter, then advance it.
                _traillerDoArquivo.NumSequencial++;
                listaDeRegistros.Add(registroDetalhePagamentoBoleto);
            }
        }

        /// <summary>
        /// Returns the matching payments in ListaDePagamentos order. Because Contains only tests
        /// membership, repeated entries in the modality array change nothing.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            return ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
        }

        /// <summary>
        /// Unlike the boleto and PIX details, DataVencimento here is set from DataDePagamento.
        /// </summary>
        private Safra400DetalhePagamentoDocTed ObterPagamentoTedDoc(TransacaoDePagamento transacaoDePagamento, string numeroCompromisso)
        {
            // Inside this initializer, the left-hand ContaCorrente names the record's own field,
            // which receives the beneficiary account from ObterNumeroDaContaCorrenteParceiro. The
            // ContaCorrente reads on the right-hand side are the generator's payer account.
            var registroDeDetalhePagamento = new Safra400DetalhePagamentoDocTed
            {
                CodigoInscricao = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumInscricao = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                Conta = ObterNumeroDaContaCorrente(ContaCorrente.NumeroDaConta),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia,
                NumCompromisso = numeroCompromisso,
                IndentificaoCnpjCpf = ObterTipoDeInscricaoFornecedor(transacaoDePagamento.Cedente.TipoDeInscricao),
                CodigoFornecedor = ObterCnpjOuCpfDoFornecedor(transacaoDePagamento),
                CodigoOcorrencia = ConverterParaTipoDeOperacao(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                SeuNumeroCompromisso = transacaoDePagamento.SeuNumero,
                DataVencimento = transacaoDePagamento.DataDePagamento,
                ValorPagamento = transacaoDePagamento.ValorDoPagamento,
                TipoPagamento = ConverteParaTipoPagmento(transacaoDePagamento),
                BancoDestino = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgencDestino = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia,
                ContaCorrente = ObterNumeroDaContaCorrenteParceiro(transacaoDePagamento.ContaFavorecido),
                AgenciaPagamentos = ContaCorrente.NumeroDaConta.NumeroDaAgencia,
                NomeFornecedor = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataPagamento = transacaoDePagamento.DataDePagamento,
                ValorAutorizado = transacaoDePagamento.ValorDoPagamento,
                Moeda = ObterCodigoMoeda(),
                NumSequencial = _traillerDoArquivo.NumSequencial
            };
            return registroDeDetalhePagamento;
        }

        /// <summary>
        /// Strips symbols and spaces from the Cedente's CPF/CNPJ and uppercases it. A null number
        /// yields null, but Cedente itself must not be null.
        /// </summary>
        private static string ObterCnpjOuCpfDoFornecedor(TransacaoDePagamento transacaoDePagamento)
        {
            var numeroCnpjCpf = transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().RemovaEspacos().EmMaiusculo();
            return numeroCnpjCpf;
        }

        /// <summary>
        /// Maps the consolidated payment form to the bank's type text. Both TED forms give "TED",
        /// both DocCompe forms "COB", both PIX forms "PIX", the three credit forms "CC", and
        /// TransferenciasOutrosBancos "DOC".
        /// </summary>
        private string ConverteParaTipoPagmento(TransacaoDePagamento transacaoDePagamento)
        {
            // The int value is cast straight to EnumFormaDePagamento, so a number with no case
            // below reaches the default branch and throws.
            var formaPagamento = (EnumFormaDePagamento) transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado;
            switch (formaPagamento)
            {
                case EnumFormaDePagamento.TedOutroTitular:
                case EnumFormaDePagamento.TedMesmoTitutlar:
                    return "TED";
                case EnumFormaDePagamento.PagamentoDocCompe:
                case EnumFormaDePagamento.PagamentoDocCompe2:
                    return "COB";
                case EnumFormaDePagamento.PixTransferencia:
                case EnumFormaDePagamento.PixTransferenciaOutroBanco:
                    return "PIX";
                case EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco:
                case EnumFormaDePagamento.CreditoEmContaPoupanca:
                case EnumFormaDePagamento.CreditoEmContaCorrenteDeMesmaTitularidade:
                    return "CC";
                case EnumFormaDePagamento.TransferenciasOutrosBancos:
                    return "DOC";
                case EnumFormaDePagamento.ChequePagamentoAdministrativo:
                case EnumFormaDePagamento.OrdemPagamento:
                    // Cheque and payment-order forms throw the same exception as unknown values,
                    // so one such payment stops generation of the whole file.
                    throw new ArgumentOutOfRangeException(nameof(formaPagamento), formaPagamento, "Tipo de pagamento não encontrado");
                default:
                    throw new ArgumentOutOfRangeException(nameof(formaPagamento), formaPagamento, "Tipo de pagamento não encontrado");
            }
        }

        private void AdicioneTransacoesPagamentoBoletos(List<object> listaDeRegistros)
        {
            // Boleto, utility and tax modalities written as boleto details.
            // TributosComCodigoDeBarras is listed twice, which has no effect on the filter.
            var modalidadesDePagamentoProcessadas = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros,
                EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias,
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.DarfSimples,
                EnumModalidadesDePagamentoGenerico.Darj,
                EnumModalidadesDePagamentoGenerico.Dpvat,
                EnumModalidadesDePagamentoGenerico.DareIcmsSp,
                EnumModalidadesDePagamentoGenerico.Gare,
                EnumModalidadesDePagamentoGenerico.Gnre,
                EnumModalidadesDePagamentoGenerico.Gps,
                EnumModalidadesDePagamentoGenerico.Ipva,
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
                EnumModalidadesDePagamentoGenerico.Fgts,
            };
            var transacoesDoBoleto = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDePagamentoProcessadas);

            if (!transacoesDoBoleto.Any())
                return;

            foreach (var transacaoDePagamento in transacoesDoBoleto)
            {
                // Unlike the DOC/TED and PIX loops, NumeroDoDocumento goes in unfiltered, so
                // non-digit characters are kept.
                var registroDetalhePagamentoBoleto = ObterPagamentoBoletos(transacaoDePagamento, transacaoDePagamento.NumeroDoDocumento);

                _traillerDoArquivo.NumSequencial++;
                listaDeRegistros.Add(registroDetalhePagamentoBoleto);
            }
        }

        private Safra400DetalhePagamentoBoleto ObterPagamentoBoletos(TransacaoDePagamento transacaoDePagamento, string numeroCompromisso)
        {
            // BancoDestino and BancoPortadorBloqueto both take the first three characters of
            // CodigoDeBarras, which in the boleto barcode layout are the bank code. A null barcode
            // yields null, and one shorter than three characters throws. The supplier name here is
            // not stripped of symbols, and JurosMoraMulta carries ValorDaMora.
            var registroDeDetalhePagamento = new Safra400DetalhePagamentoBoleto
            {
                CodigoInscricao = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumInscricao = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                Conta = ObterNumeroDaContaCorrente(ContaCorrente.NumeroDaConta),
                CodAgencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia,
                CodigoFornecedor = ObterCnpjOuCpfDoFornecedor(transacaoDePagamento),
                TipoDocumento = "NF",
                NumCompromisso = numeroCompromisso,
                CodigoOperacao = "C",
                CodigoOcorrencia = ConverterParaTipoDeOperacao(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                SeuNumeroCompromisso = transacaoDePagamento.SeuNumero,
                DataVencimento = transacaoDePagamento.DataDeVencimento,
                ValorPagamento = transacaoDePagamento.ValorDoPagamento,
                TipoPagamento = ConverteParaTipoPagmento(transacaoDePagamento),
                BancoDestino = transacaoDePagamento.CodigoDeBarras?.Substring(0, 3),
                AgenciaPagamentos = ObterAgenciaPagamentos(transacaoDePagamento),
                ValorAbatimento = transacaoDePagamento.ValorDoAbatimento,
                NomeFornecedor = transacaoDePagamento.Cedente.Nome.RemoverAcentos().EmMaiusculo(),
                NossoNumero = transacaoDePagamento.NossoNumero,
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras,
                JurosMoraMulta = transacaoDePagamento.ValorDaMora,
                DataPagamento = transacaoDePagamento.DataDePagamento,
                ValorAutorizadoPag = transacaoDePagamento.ValorDoPagamento,
                Moeda = "REAL",
                NumSequencial = _traillerDoArquivo.NumSequencial,
                BancoPortadorBloqueto = transacaoDePagamento.CodigoDeBarras?.Substring(0,3)
            };
            return registroDeDetalhePagamento;
        }

        /// <summary>
        /// Builds the payer agency from the part before '-' plus DigitoVerificadorDaAgencia.
        /// Example: "0123-4" with digit "4" gives "01234". A null agency leaves only the digit,
        /// because string concatenation treats null as empty.
        /// </summary>
        private string ObterAgenciaPagamentos(TransacaoDePagamento transacaoDePagamento)
        {
            var agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia?.Split('-')[0];
            var digitoVerificador = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia;
            return agencia + digitoVerificador;
        }

        private string ObterCodigoMoeda()
        {
            // Only the DOC/TED detail uses this value; the boleto and PIX details write "REAL".
            return "R$";
        }

        /// <summary>
        /// Both AutorizaAgendamento and ReAutorizarAgendamento map to Autorizacao, and
        /// DesautorizaAgendamento maps to Bloqueio. Any other instruction throws a plain Exception.
        /// </summary>
        private static int ConverterParaTipoDeOperacao(EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return EnumTiposMovimentosPagamentosCnab400.Inclusao.To<int>();
                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                    return EnumTiposMovimentosPagamentosCnab400.Autorizacao.To<int>();
                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
                    return EnumTiposMovimentosPagamentosCnab400.Bloqueio.To<int>(); 
                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                    return EnumTiposMovimentosPagamentosCnab400.Autorizacao.To<int>();
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    return EnumTiposMovimentosPagamentosCnab400.Exclusao.To<int>();
                default:
                    throw new Exception($"Instrucao de Movimento {codigoDeInstrucaoDeMovimento} não convertida para Tipo de Operação");
            }
        }

        /// <summary>
        /// Code for the payer account holder: CPF is "2" and CNPJ is "1".
        /// ObterTipoDeInscricaoFornecedor uses the opposite pairing, so the two methods are not
        /// interchangeable.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 2.ToString();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 1.ToString();
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }

        /// <summary>
        /// Code for the supplier: CPF is "1" and CNPJ is "2", the reverse of ObterTipoDeInscricao.
        /// </summary>
        private string ObterTipoDeInscricaoFornecedor(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1.ToString();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 2.ToString();
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // Must follow every detail, because the trailer's NumSequencial only reaches the final
            // line count once all increments are done.
            var registroTrailer = ObterTraillerArquivos();
            listaDeRegistros.Add(registroTrailer);
        }

        private SafraPagamentosRemessaTraillerCnab400 ObterTraillerArquivos()
        {
            // Totals are summed over the whole ListaDePagamentos, including payments whose
            // modality produced no detail line. ValorTotal and TotalValorAutorizado both sum
            // ValorDoPagamento.
            _traillerDoArquivo.ValorTotal = ObterTotalValorPagamentos();
            _traillerDoArquivo.TotalAbatimento = ObterTotalAbatimento();
            _traillerDoArquivo.TotalJurosMora = ObterTotalJurosMora();
            _traillerDoArquivo.TotalValorAutorizado = ObterTotalValorPagamentos();
            return _traillerDoArquivo;
        }

        /// <summary>
        /// Formats the beneficiary account with no seven-character cut. It joins number and check
        /// digit, then left-pads the result to ten characters. Example: "98765-4" gives "987654",
        /// then "0000987654". Without a '-', DigitoVerificadorDaConta must be non-null.
        /// </summary>
        private string ObterNumeroDaContaCorrenteParceiro(IdentificacaoDaContaCorrente conta)
        {
            var numeroDaConta = conta.NumeroDaConta;
            var numeroDaContaSemDigito = numeroDaConta.Split('-')[0].RemovaEspacos();
            var digitoIdentificacaoDaConta = numeroDaConta.Contains("-") ? numeroDaConta.Split('-')[1].RemovaEspacos() : conta.DigitoVerificadorDaConta.RemovaEspacos();
            var numeroCompleto = numeroDaContaSemDigito + digitoIdentificacaoDaConta;

            return numeroCompleto.PadLeft(10, '0');
        }

        /// <summary>
        /// Like the other trailer totals, this one covers every payment in the list, not only the
        /// boleto details that print JurosMoraMulta.
        /// </summary>
        private decimal ObterTotalJurosMora()
        {
            // The interest/penalty total sums ValorDaMora, the same value the boleto detail's
            // JurosMoraMulta field takes.
            return ContaCorrente.ListaDePagamentos.Sum(c => c.ValorDaMora);
        }

        private decimal ObterTotalAbatimento()
        {
            // Sums ValorDoAbatimento over all payments, though only boleto details carry an
            // abatement field. An empty list gives 0.
            return ContaCorrente.ListaDePagamentos.Sum(c => c.ValorDoAbatimento);
        }

        private decimal ObterTotalValorPagamentos()
        {
            // Called twice by ObterTraillerArquivos, so both totals always match. An empty list
            // gives 0.
            return ContaCorrente.ListaDePagamentos.Sum(c => c.ValorDoPagamento);
        }
    }
}
