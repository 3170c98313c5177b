/*
 * Builds the records of an Itaú (bank 341) CNAB 240 debit remittance file, which a FileHelpers
 * multi-record engine writes out. CrieListaDeRegistros fixes the order: a file header, one batch
 * header, a segment A per collection document, a batch trailer and then a file trailer. Four
 * private counters are shared across these steps. QtdeRegistros counts every record,
 * TotalRegistroLote counts the batch's records and the other two number the batch and its
 * segments. Each trailer reads those counters and the records already in the list, so it must be
 * built after everything it summarises.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240Deb.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240Deb
{
    public class RemessaBancoItauCob240Debito : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoItauCob240Debito()
        {
            LayoutBancario = new BancoItauCob240DebLayout();
        }

        /// <summary>
        /// The engine is given all five record types that CrieListaDeRegistros can put in the list,
        /// so each object is written with its own layout.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(typeof(BancoItauCob240DebHeader),
                                               typeof(BancoItauCob240DebHeaderLote),
                                               typeof(BancoItauCob240DebSegmentoA),
                                               typeof(BancoItauCob240DebTrailer),
                                               typeof(BancoItauCob240DebTrailerLote));
            return engine;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // Falls back to the assignor account's bank code only when Banco is null; the records
            // built below still hard-code "341".
            ContaCorrenteCobranca.Banco = ContaCorrenteCobranca.Banco ?? ContaCorrenteCobranca.ContaCedente.CodigoDoBanco;

            // Order matters: the batch trailer sums segments already in the list, and each step
            // adds to the counters that the trailers report.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        /// <summary>
        /// The batch trailer is added before the file trailer is built, so the file trailer's
        /// record count includes it.
        /// </summary>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailerDoLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerDoLote);

            var trailler = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Worked example with two documents: header 1, batch header 2, segments 3 and 4, batch
        /// trailer 5; this increment makes QtdeRegistros 6, and qtdeLotes is 1.
        /// </summary>
        private BancoItauCob240DebTrailer ObterTrailer(List<object> listaDeRegistros)
        {
            QtdeRegistros++;
            // Counts batch headers by exact runtime type, so a derived type would not be counted;
            // with the current flow the result is 1.
            var qtdeLotes = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoItauCob240DebHeaderLote))
                .Cast<BancoItauCob240DebHeaderLote>().Count();
            var trailerHeader = new BancoItauCob240DebTrailer
            {
                Banco = "341",
                QuantidadeLote = qtdeLotes.To<string>(),
                QuantidadeRegistro = QtdeRegistros.To<string>()
            };
            return trailerHeader;
        }

        private object ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Counts this trailer in its own batch; with two documents TotalRegistroLote ends at 4
            // (batch header, two segments, trailer).
            this.TotalRegistroLote++;
            QtdeRegistros++;
            // Only the first batch header is used; if none is in the list, LoteDeServico stays
            // null through the null-conditional.
            var headerLote = (BancoItauCob240DebHeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoItauCob240DebHeaderLote));
            var todosSegmentos = listaDeRegistros.Where(x => x.GetType() == typeof(BancoItauCob240DebSegmentoA))
                .Cast<BancoItauCob240DebSegmentoA>();
            // Sums ValorDoLancamento over every segment A in the list; with no documents the sum
            // is zero.
            var totalDebitos = todosSegmentos.Sum(x => x.ValorDoLancamento);
            var trailerDoLote = new BancoItauCob240DebTrailerLote
            {
                Banco = "341",
                LoteDeServico = headerLote?.LoteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString(),
                TotalDeDebitos = totalDebitos
            };
            return trailerDoLote;
        }

        /// <summary>
        /// The batch header is added before any segment, and its LoteDeServico is handed to each
        /// segment A.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            var headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoA = ObterSegmentoA(documento, headerLote.LoteDeServico);
                // Sets the same value that ObterSegmentoA already received as its loteDeServico
                // argument.
                segmentoA.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoA);
                TotalRegistroLote++;
                QtdeRegistros++;
            }
        }

        /// <summary>
        /// SequencialRegistroLote comes from a counter that only segments advance, so segments are
        /// numbered 1, 2, 3… within the batch regardless of the header records.
        /// </summary>
        private BancoItauCob240DebSegmentoA ObterSegmentoA(DocumentoCobranca documento, string loteDeServico)
        {
            var segmentoA = new BancoItauCob240DebSegmentoA
            {
                Banco = "341",
                LoteDeServico = loteDeServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoBanco = documento.ContaCorrenteSacado.CodigoDoBanco,
                Agencia = documento.ContaCorrenteSacado.NumeroDaAgencia,
                Conta = documento.ContaCorrenteSacado.NumeroDaConta,
                ContaDigito = documento.ContaCorrenteSacado.DigitoVerificadorDaConta,
                NomeDoDebitado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SeuNumero = documento.NumeroControle,
                DataLacamentoDebito = documento.DataVencimento,
                TipoMoeda = "REAL",
                QuantidadeMoeda = documento.QuantidadeMoeda,
                ValorDoLancamento = documento.ValorDocumento,
                NumeroInscricao = documento.Sacado.CnpjCpf.RemovaSimbolos().RemoverAcentos(),
                TipoEncargoDiaDeAtraso = ObterTipoDeEncargosPorDiaDeAtraso(documento),
                ValorEncargoDiaDeAtraso = ObterValorEncargoDiaDeAtraso(documento),
                Historico = ComplementarHistorico
            };
            // InstrucaMovimento is set only when the remittance action is "999"; otherwise it
            // keeps the record's default.
            if ("999" == ContaCorrenteCobranca.AcaoRemessa)
            {
                segmentoA.InstrucaMovimento = "999";
            }
            return segmentoA;
        }

        /// <summary>
        /// Picks the first Juros message, the same one ObterTipoDeEncargosPorDiaDeAtraso picks, so
        /// the value matches the type code sent next to it.
        /// </summary>
        private string ObterValorEncargoDiaDeAtraso(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Juros
            };
            var juros = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum));
            if (juros == null)
                return null;

            // The instruction code is compared as text with the integer value of ValorPorDia, so
            // any other code, including null, goes to the percentage branch.
            if (juros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString())
            {
                // A per-day amount is formatted with two decimals (N2), using the current
                // culture's separators, before RemovaSimbolos runs; a percentage uses five
                // decimals (N5).
                return juros.Valor.ToString("N2").RemovaSimbolos();
            }
            return juros.Percentual.ToString("N5").RemovaSimbolos();
        }

        /// <summary>
        /// Returns "3" for a fixed daily amount and "1" for any other interest code, under the same
        /// test ObterValorEncargoDiaDeAtraso uses.
        /// </summary>
        private string ObterTipoDeEncargosPorDiaDeAtraso(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>()
            {
                TipoMensagemEnum.Juros
            };
            var juros = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum));
            if (juros == null)
                return null;

            if (juros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString())
            {
                return "3";
            }
            return "1";
        }

        /// <summary>
        /// Agency and account keep only the text before the first '-', so "1234-5" becomes "1234";
        /// the account's check digit comes from its own field.
        /// </summary>
        private BancoItauCob240DebHeaderLote ObterHeaderLote()
        {
            var headerLote = new BancoItauCob240DebHeaderLote
            {
                Banco = "341",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                LayoutLote = "030",
                TipoOperacao = "D",
                TipoServico = "05",
                LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemoverAcentos(),
                FormaLancamento = "50",
                Endereco = ContaCorrenteCobranca.Cedente.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos().Trim(),
                ComplementadoEndereco = ContaCorrenteCobranca.Cedente?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos().Trim(),
                NumeroEnderenco = ContaCorrenteCobranca.Cedente?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDaCidade = ContaCorrenteCobranca.Cedente?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrenteCobranca.Cedente?.Cep?.RemovaSimbolos(),
                Estado = ContaCorrenteCobranca.Cedente?.Uf?.EmMaiusculo()?.MaxLength(2),
                Convencio = ContaCorrenteCobranca.CodigoConvenio?.RemovaEspacos(),
            };
            // The batch header counts both in its batch and in the file totals.
            TotalRegistroLote++;
            QtdeRegistros++;
            return headerLote;
        }

        /// <summary>
        /// Batch numbers persist on the instance; each call returns one more than the last.
        /// </summary>
        private int ObterLoteDeServico()
        {
            return ++LoteDeRegistro; 
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoItauCob240DebHeader header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
            QtdeRegistros++;
        }

        /// <summary>
        /// The company name comes first from a custom field on the first document whose name
        /// matches CampoNomeCedenteRemessa, compared by uppercasing both sides. If there are no
        /// documents, no field matches, or the value is empty, the assignor's registered name is
        /// used.
        /// </summary>
        private BancoItauCob240DebHeader ObterRegistroHeaderArquivo()
        {
            var nomeEmpresaCedente = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault()?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo())?.Valor?.ToString();
            var nomeEmpresaPadrao = ContaCorrenteCobranca.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var nomeEmpresa = string.IsNullOrEmpty(nomeEmpresaCedente) ? nomeEmpresaPadrao : nomeEmpresaCedente?.EmMaiusculo()?.RemoverAcentos().RemovaSimbolos();
            var headerArquivo = new BancoItauCob240DebHeader
            {
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                Banco = "341",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = nomeEmpresa,
                NomeDoBanco = "BANCO ITAU SA",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                LayoutArquivo = "040"
            };
            return headerArquivo;
        }

        /// <summary>
        /// Maps CNPJ to "2" and CPF to "1"; every other value yields "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }
            return "0";
        }


        /// <summary>
        /// Advanced only by ObterSequencialRegistroNoArquivo, so it numbers segment A records only.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private int LoteDeRegistro { get; set; }
        private int TotalRegistroLote { get; set; }
        /// <summary>
        /// Counts every record in the file and is reported in the file trailer; none of these
        /// counters is reset within CrieListaDeRegistros.
        /// </summary>
        private int QtdeRegistros { get; set; }
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Written into the Historico field of every segment A.
        /// </summary>
        private const string ComplementarHistorico = "SISDEB";
    }
}
