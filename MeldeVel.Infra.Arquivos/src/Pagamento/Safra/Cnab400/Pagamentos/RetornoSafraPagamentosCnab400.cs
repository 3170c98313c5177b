/*
 * Reads Safra CNAB 400 payment return files and turns them into a ContaCorrente with a list of
 * payment transactions. A FileHelpers MultiRecordEngine parses the file, and RecordSelector picks
 * a record type for each line from its first character and fixed columns. Each line becomes a
 * header, a DDA detail, a liquidation, a confirmation/rejection (each of the last two in a plain
 * and a PIX form) or a trailer. ConvertaListaDeRegistrosEmContaCorrente then fills the account
 * from the first header record. It appends one TransacaoDePagamento per liquidation and
 * confirmation/rejection record, and each fill step looks that header up again and adds nothing
 * when it is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos
{
    public class RetornoSafraPagamentosCnab400 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoSafraPagamentosCnab400()
        {
            // Every instance carries the Safra payments layout from construction, through the
            // LayoutBancario property inherited from BaseLeitorDeArquivosDeRetorno.
            LayoutBancario = new SafraPagamentosCnab400Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Each of these seven types is one the selector can return, so a new record type has
            // to be listed here and also recognised in RecordSelector.
            var engine = new MultiRecordEngine(new RecordTypeSelector(RecordSelector),
                typeof(SafraPagamentosHeaderRetornoCnab400),
                typeof(Safra400DetalhePagamentoDda),
                typeof(Safra400PagamentoRetornoConfirmacaoRejeicao),
                typeof(Safra400PagamentoRetornoConfirmacaoRejeicaoPix),
                typeof(Safra400PagamentoRetornoLiquidacao),
                typeof(Safra400PagamentoRetornoLiquidacaoPix),
                typeof(SafraPagamentosRetornoTraillerCnab400)
            );

            return engine;
        }

        /// <summary>
        /// Headers need a leading '0', details a leading '1' and the trailer a leading '9', so the
        /// three groups never compete and their order here does not change the result.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var headerType)) return headerType;
            if (ValidaDetalhes(recordString, out var detalhesType)) return detalhesType;
            if (ValidaTrailer(recordString, out var trailerType)) return trailerType;

            // Examples that reach this throw: a '0' line whose header fields do not match, a "K11"
            // line without '1' at column 89, a non-PIX "C" line with "0012" at columns 142-145, or
            // any line starting with another character; the message carries the whole line.
            throw new Exception("Layout não identificado ou não suportado pelo sistema\n" +
                                "Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        /// <summary>
        /// The trailer is recognised by its first character alone.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type type1)
        {
            if (SeForTraillerRetorno(recordString))
            {
                type1 = typeof(SafraPagamentosRetornoTraillerCnab400);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// Order matters. SeForRetornoConfirmacaoRejeicao skips records with the PIX marker at
        /// columns 76-78, so every PIX "C" or "A" record reaches the PIX branch. A "K11" record
        /// with '1' at column 89 is caught as DDA before any of these checks.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhesPagamentoDda(recordString))
            {
                type1 = typeof(Safra400DetalhePagamentoDda);
                return true;
            }

            // The two "L" checks are mutually exclusive on the PIX marker, so their order relative
            // to each other does not matter.
            if (SeForRetornoLiquidacao(recordString))
            {
                type1 = typeof(Safra400PagamentoRetornoLiquidacao);
                return true;
            }

            if (SeForRetornoLiquidacaoPix(recordString))
            {
                type1 = typeof(Safra400PagamentoRetornoLiquidacaoPix);
                return true;
            }

            if (SeForRetornoConfirmacaoRejeicao(recordString))
            {
                type1 = typeof(Safra400PagamentoRetornoConfirmacaoRejeicao);
                return true;
            }

            if (SeForRetornoConfirmacaoRejeicaoPix(recordString))
            {
                type1 = typeof(Safra400PagamentoRetornoConfirmacaoRejeicaoPix);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool SeForRetornoConfirmacaoRejeicao(string recordString)
        {
            // Every Substring below needs a line of at least 146 characters, or
            // ArgumentOutOfRangeException is thrown; the leading '1' test runs first so header and
            // trailer lines are never cut.
            if (!recordString.StartsWith("1")) return false;
            if (!recordString.Substring(107, 1).Equals("C") && !recordString.Substring(107, 1).Equals("A")) return false;
            // Without this test a PIX "C" or "A" line with a blank field at 142-145 would be typed
            // as a plain confirmation.
            if (recordString.Substring(76, 3).Equals("PIX")) return false;

            // Columns 142-145 must be blank or all zeros: "0000" trims to "" and passes, "    "
            // passes, but "0 12" trims to "12" (length 2) and fails. A failing non-PIX line
            // matches no detail type and leads to the exception in RecordSelector.
            return string.IsNullOrWhiteSpace(recordString.Substring(142, 4).Trim()) ||
                   recordString.Substring(142, 4).Trim(new []{'0', ' '}).Length == 0;
        }

        /// <summary>
        /// Accepts "C" and "A", whatever the value at columns 142-145.
        /// </summary>
        private bool SeForRetornoConfirmacaoRejeicaoPix(string recordString)
        {
            return recordString.StartsWith("1") && recordString.Substring(76, 3).Equals("PIX") &&
                   (recordString.Substring(107, 1).Equals("C") || recordString.Substring(107, 1).Equals("A"));
        }

        private bool SeForRetornoLiquidacao(string recordString)
        {
            // Example: a line starting with '1', with "TED" at 76-78 and 'L' at 107, is a plain
            // liquidation; with "PIX" at 76-78 it falls to the next check.
            return recordString.StartsWith("1") && !recordString.Substring(76, 3).Equals("PIX") &&
                   recordString.Substring(107, 1).Equals("L");
        }

        private bool SeForRetornoLiquidacaoPix(string recordString)
        {
            return recordString.StartsWith("1") && recordString.Substring(76, 3).Equals("PIX") &&
                   recordString.Substring(107, 1).Equals("L");
        }

        private bool SeForDetalhesPagamentoDda(string recordString)
        {
            // Requires at least 110 characters; 'K' at column 107 can never satisfy the "L", "C"
            // or "A" tests, so a "K11" line is typed only here.
            return recordString.StartsWith("1") && recordString.Substring(89, 1).Equals("1") &&
                   recordString.Substring(107, 3).Equals("K11");
        }

        private bool SeForTraillerRetorno(string recordString)
        {
            return recordString.StartsWith("9");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(SafraPagamentosHeaderRetornoCnab400);
                return true;
            }

            type = null;
            return false;
        }

        private bool SeForHeaderDoArquivo(string recordString)
        {
            // The second character must equal the decimal text of the integer value of
            // EnumTipoDeArquivo.Retorno, and the literals "11" at 9-10 and "422" at 76-78 must
            // match exactly.
            return recordString.StartsWith("0") &&
                   recordString.Substring(1,1).Equals(EnumTipoDeArquivo.Retorno.To<int>().ToString()) &&
                   recordString.Substring(9, 2).Equals("11") &&
                   recordString.Substring(76, 3).Equals("422");
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            // When no header was parsed the result is an empty ContaCorrente: PreencheHeader
            // leaves the account untouched and every fill step returns before adding payments.
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            PreencheHeader(headerDoArquivo, contaCorrente);

            PreenchePagamentos(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);

            return contaCorrente;
        }

        private void PreenchePagamentos(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // Payments are appended grouped by kind in this order, not in file order; inside each
            // group the file order is kept, because Where preserves sequence.
            PreencherPagamentoLiquidacao(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            PreencherPagamentoLiquidacaoPix(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            PreencherPagamentoConfirmacaoRejeicao(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            PreencherPagamentoConfirmacaoRejeicaoPix(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
        }

        private void PreencherPagamentoConfirmacaoRejeicao(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // Only the first header counts, matched by exact runtime type; without one this method
            // adds nothing.
            var headerDoArquivo = listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(c => c.GetType() == typeof(SafraPagamentosHeaderRetornoCnab400)).To<SafraPagamentosHeaderRetornoCnab400>();
            if(headerDoArquivo == null) return;

            var registrosDeLiquidacao = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(Safra400PagamentoRetornoConfirmacaoRejeicao)).Cast<Safra400PagamentoRetornoConfirmacaoRejeicao>();
            foreach (var registroDeLiquidacao in registrosDeLiquidacao)
            {
                // The rejection field is split by ListaDeStringsPorGroupDe(3); when that yields no
                // entries, the single occurrence code stands in so the list is never empty.
                var codigosOcorrencia = registroDeLiquidacao.CodigoRejeicao.ListaDeStringsPorGroupDe(3);
                if (!codigosOcorrencia.Any())
                {
                    codigosOcorrencia = new List<string>()
                    {
                        registroDeLiquidacao.CodigoOcorrencia
                    };
                }

                // Unlike the liquidation transactions, confirmation/rejection transactions carry
                // the header's bank, agency and account, copied straight from the header fields.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    NumeroDaConta = new IdentificacaoDaContaCorrente()
                    {
                        NumeroDaConta = headerDoArquivo.NumeroConta,
                        CodigoDoBanco = headerDoArquivo.CodigoBanco,
                        NumeroDaAgencia = headerDoArquivo.CodigoAgenciaCliente
                    },
                    DataDePagamento = registroDeLiquidacao.DataPagamento,
                    DataDeVencimento = registroDeLiquidacao.DataVencimento,
                    OcorrenciasDeRetorno = codigosOcorrencia,
                    Cedente = new EntidadeBancaria()
                    {
                        Nome = registroDeLiquidacao.NomeFornecedor,
                        CnpjCpf = registroDeLiquidacao.CodigoFornecedor
                    },
                    ValorDoPagamento = registroDeLiquidacao.ValorCompromisso,
                    SeuNumero = registroDeLiquidacao.SeuNumero?.Trim()
                    
                });
            }
        }

        private void PreencherPagamentoConfirmacaoRejeicaoPix(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            var headerDoArquivo = listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(c => c.GetType() == typeof(SafraPagamentosHeaderRetornoCnab400)).To<SafraPagamentosHeaderRetornoCnab400>();
            if(headerDoArquivo == null) return;

            var registrosDeLiquidacao = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(Safra400PagamentoRetornoConfirmacaoRejeicaoPix)).Cast<Safra400PagamentoRetornoConfirmacaoRejeicaoPix>();
            foreach (var registroDeLiquidacao in registrosDeLiquidacao)
            {
                // Same fallback as the plain confirmation: rejection groups first, else the lone
                // occurrence code.
                var codigosOcorrencia = registroDeLiquidacao.CodigoRejeicao.ListaDeStringsPorGroupDe(3);
                if (!codigosOcorrencia.Any())
                {
                    codigosOcorrencia = new List<string>()
                    {
                        registroDeLiquidacao.CodigoOcorrencia
                    };
                }
                
                
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    NumeroDaConta = new IdentificacaoDaContaCorrente()
                    {
                        NumeroDaConta = headerDoArquivo.NumeroConta,
                        CodigoDoBanco = headerDoArquivo.CodigoBanco,
                        NumeroDaAgencia = headerDoArquivo.CodigoAgenciaCliente
                    },
                    DataDePagamento = registroDeLiquidacao.DataPagamento,
                    DataDeVencimento = registroDeLiquidacao.DataVencimentoComp,
                    OcorrenciasDeRetorno = codigosOcorrencia,
                    Cedente = new EntidadeBancaria()
                    {
                        Nome = registroDeLiquidacao.NomeFornecedor,
                        CnpjCpf = registroDeLiquidacao.CodigoFornecedor
                    },
                    ValorDoPagamento = registroDeLiquidacao.ValorCompromisso,
                    SeuNumero = registroDeLiquidacao.SeuNumero?.Trim(),
                    ChavePix = registroDeLiquidacao?.ChavePix?.Trim(),
                    TxIdPix = registroDeLiquidacao.Txid,
                    TipoChavePix = TipoChavePixEnum.ChaveDadosBancarios
                });
            }
        }

        private void PreencherPagamentoLiquidacao(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            var headerDoArquivo = listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(c => c.GetType() == typeof(SafraPagamentosHeaderRetornoCnab400)).To<SafraPagamentosHeaderRetornoCnab400>();
            // The header only gates this step; the liquidation transactions built below set no
            // NumeroDaConta.
            if(headerDoArquivo == null) return;

            var registrosDeLiquidacao = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(Safra400PagamentoRetornoLiquidacao)).Cast<Safra400PagamentoRetornoLiquidacao>();
            foreach (var registroDeLiquidacao in registrosDeLiquidacao)
            {
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    DataDeVencimento = registroDeLiquidacao.DataVencimento,
                    DataDePagamento = registroDeLiquidacao.DataPagamento,
                    SeuNumero = registroDeLiquidacao.SeuNumero?.Trim(),
                    ValorDoAbatimento = registroDeLiquidacao.ValorAbatimento,
                    ValorDoPagamento = registroDeLiquidacao.ValorPago,
                    ValorDoDesconto = registroDeLiquidacao.ValorDesconto,
                    Cedente = new EntidadeBancaria()
                    {
                        Nome = registroDeLiquidacao.NomeFornecedor,
                        CnpjCpf = registroDeLiquidacao.CodigoFornecedor
                    },
                    OcorrenciasDeRetorno = new List<string>()
                    {
                        registroDeLiquidacao.CodigoOcorrencia?.Trim()
                    }
                });
            }
        }

        private void PreencherPagamentoLiquidacaoPix(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            var headerDoArquivo = listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(c => c.GetType() == typeof(SafraPagamentosHeaderRetornoCnab400)).To<SafraPagamentosHeaderRetornoCnab400>();
            if(headerDoArquivo == null) return;

            var registrosDeLiquidacao = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(Safra400PagamentoRetornoLiquidacaoPix)).Cast<Safra400PagamentoRetornoLiquidacaoPix>();
            foreach (var registroDeLiquidacao in registrosDeLiquidacao)
            {
                // Abatement and discount values are not mapped for PIX liquidations; only the
                // amount paid is.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    DataDeVencimento = registroDeLiquidacao.DataVencimentoComp,
                    DataDePagamento = registroDeLiquidacao.DataPagamento,
                    SeuNumero = registroDeLiquidacao.SeuNumero?.Trim(),
                    ValorDoPagamento = registroDeLiquidacao.ValorPago,
                    Cedente = new EntidadeBancaria()
                    {
                        Nome = registroDeLiquidacao.NomeFornecedor,
                        CnpjCpf = registroDeLiquidacao.CodigoFornecedor
                    },
                    OcorrenciasDeRetorno = new List<string>()
                    {
                        registroDeLiquidacao.CodigoOcorrencia?.Trim()
                    },
                    ChavePix = registroDeLiquidacao.ChavePIX,
                    TipoChavePix = TipoChavePixEnum.ChaveDadosBancarios,
                    TxIdPix = registroDeLiquidacao.Txid
                });
            }
        }

        private void PreencheHeader(SafraPagamentosHeaderRetornoCnab400 headerDoArquivo, ContaCorrente contaCorrente)
        {
            // A missing header leaves the account fields as ContaCorrente created them.
            if (headerDoArquivo == null) return;

            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoBanco;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = ObterAgencia(headerDoArquivo.CodigoAgenciaCliente);
            contaCorrente.NumeroDaConta.NumeroDaConta = ObterConta(headerDoArquivo.NumeroConta);
        }

        /// <summary>
        /// Returns the header value unchanged, so the account number is stored exactly as parsed.
        /// </summary>
        private string ObterConta(string numeroConta)
        {
            return numeroConta;
        }

        /// <summary>
        /// Returns the header value unchanged; the agency field is stored as parsed.
        /// </summary>
        private string ObterAgencia(string agenciaEContaDaEmpresa)
        {
            return agenciaEContaDaEmpresa;
        }

        private SafraPagamentosHeaderRetornoCnab400 BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The exact GetType comparison ignores subclasses; with several headers only the first
            // is returned, and with none FirstOrDefault yields null before To is applied.
            return listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(c => c.GetType() == typeof(SafraPagamentosHeaderRetornoCnab400))
                .To<SafraPagamentosHeaderRetornoCnab400>();
        }
    }
}
