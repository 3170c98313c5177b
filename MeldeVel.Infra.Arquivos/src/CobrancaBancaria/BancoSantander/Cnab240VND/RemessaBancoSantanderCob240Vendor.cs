/*
 * Builds a CNAB 240 vendor-layout collection remittance file as an ordered list of records: a file
 * header, one batch header, a K and an L segment for each collection document, a batch trailer and
 * a file trailer. The engine created here is configured with those six record types.
 * CrieListaDeRegistros adds the records in that exact order, and later steps depend on earlier
 * ones: the L segments read the file header's generation date from the list, and the trailers
 * count what is already in it. Three instance counters number the batch and the segments and count
 * the batch's records; the code shown starts them at zero per instance and never resets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND
{
    public class RemessaBancoSantanderCob240Vendor : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Shared by the K and L segments and pre-incremented, so numbering starts at 1 and
        /// alternates per document: two documents give K=1, L=2, K=3, L=4.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Pre-incremented by ObterLoteDeServico; only one batch header is built per file, so the
        /// batch number is "1".
        /// </summary>
        private int LoteDeRegistro { get; set; }
        /// <summary>
        /// Counts every record of the batch, including its header and trailer: one for the batch
        /// header, two per document and one for the batch trailer, so three documents give 1 + 6 +
        /// 1 = 8.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoSantanderCob240Vendor()
        {
            LayoutBancario = new BancoSantanderCob240VendorLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every object placed in the list by CrieListaDeRegistros must be one of these six
            // types for the engine to write it.
            var engine = new MultiRecordEngine(
                typeof(BancoSantanderCob240VendorHeader),
                typeof(BancoSantanderCob240VendorHeaderLote),
                typeof(BancoSantanderCob240VendorSegmentoK),
                typeof(BancoSantanderCob240VendorSegmentoL),
                typeof(BancoSantanderCob240VendorTrailerLote),
                typeof(BancoSantanderCob240VendorTrailer)
            );

            return engine;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // The header must be added first, because ObterSegmentoL looks it up in the list to
            // take the financing date.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoSantanderCob240VendorHeader header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            BancoSantanderCob240VendorHeaderLote headerLote = ObterHeaderLote();
            listaDeRegistros.Add(headerLote);

            // With no documents, only the batch header and batch trailer are written, and the
            // batch count ends at 2.
            foreach (DocumentoCobranca documentoCobranca in ContaCorrenteCobranca.DocumentosCobranca)
            {
                BancoSantanderCob240VendorSegmentoK segmentoK = ObterSegmentoK(documentoCobranca);
                // The segment's batch number is copied from the batch header so every record in
                // the batch carries the same value.
                segmentoK.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoK);
                TotalRegistroLote++;

                // The list is passed in so the L segment can read the file header's generation
                // date.
                BancoSantanderCob240VendorSegmentoL segmentoL = ObterSegmentoL(documentoCobranca, listaDeRegistros);
                segmentoL.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoL);
                TotalRegistroLote++;
            }
        }

        private BancoSantanderCob240VendorHeaderLote ObterHeaderLote()
        {
            var headerLote = new BancoSantanderCob240VendorHeaderLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                DataGeracao = DateTime.Now.Date,
                TipoOperacao = "R",
                TipoServico = "40",
                LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Convenio = ContaCorrenteCobranca.CodigoConvenio.SomenteNumeros(),
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.To<string>(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                NumeroDaConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDv = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                AgenciaContaDv = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgenciaEConta
            };

            // This increment counts the batch header itself in the batch record total.
            TotalRegistroLote++;
            return headerLote;
        }

        private BancoSantanderCob240VendorSegmentoL ObterSegmentoL(DocumentoCobranca documento, List<object> listaDeRegistros)
        {
            // Matches the exact header type and takes the first one; if AdicioneHeader had not run
            // first, header would be null and reading DataGeracao below would throw.
            var header = listaDeRegistros.Where(r => r.GetType() == typeof(BancoSantanderCob240VendorHeader)).Cast<BancoSantanderCob240VendorHeader>().FirstOrDefault();
            var segmentoL = new BancoSantanderCob240VendorSegmentoL
            {
                Banco = ContaCorrenteCobranca.Banco,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDoDocumento = documento.NumeroDocumento,
                NumeroDoContrato = ContaCorrenteCobranca.NumeroDoContratoVendor?.SomenteNumeros() ?? ContaCorrenteCobranca.OutrasInformacoes1?.SomenteNumeros() ?? null,
                ValorAbatimento = documento.ValorAbatimento,
                DataEmissaoTitulo = documento.DataDocumento,
                DataPrimeiroVencimento = documento.DataVencimento,
                DataFinalVencimento = documento.DataVencimento,
                QuantidadeParcelas = documento.NumeroDaParcela,
                TipoDeVencimento = "2",
                ValorNominal = documento.ValorDocumento,
                TaxaComprador = ContaCorrenteCobranca.TaxaComprador,
                TaxaVendedor = ContaCorrenteCobranca.TaxaVendedor,
                Moeda = "9",
                MoedaDoVendedor = "9",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                DataFinanciamento = header.DataGeracao
            };

            // Each of these fills fields only from the document's matching message; protest is the
            // one that always sets a code.
            PreencherDesconto1(documento, segmentoL);
            PreencherMulta(documento, segmentoL);
            PreencherProtesto(documento, segmentoL);

            return segmentoL;
        }

        private void PreencherMulta(DocumentoCobranca documento, BancoSantanderCob240VendorSegmentoL segmentoL)
        {
            var enumDestinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only messages meant for the remittance (alone or together with the bill) are
            // considered, and only the first match is used.
            var multa = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Multa && enumDestinoMensagenm.Contains(d.DestinoEnum));

            if (multa == null) return;

            // The instruction code is compared numerically with the fixed-value kind: a match
            // writes code "1" with the money value, anything else writes "2" with the percentage.
            var valorFixo = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>();

            segmentoL.CodigoMulta = valorFixo ? "1" : "2";
            segmentoL.DataMulta = multa.Data.ToString("ddMMyyyy");
            segmentoL.ValorPercentualMulta = valorFixo ? multa.Valor : multa.Percentual;
        }

        private static void PreencherDesconto1(DocumentoCobranca documento, BancoSantanderCob240VendorSegmentoL segmentoL)
        {
            var enumDestinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var desconto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Desconto && enumDestinoMensagenm.Contains(d.DestinoEnum));

            if (desconto == null) return;

            // The instruction code is passed through unchanged, and the amount always comes from
            // Valor, whatever kind of discount the code denotes.
            segmentoL.CodigoDesconto = desconto.CodigoInstrucao;
            segmentoL.DataDesconto = desconto.Data.ToString("ddMMyyyy");
            segmentoL.ValorPercentualDesconto = desconto.Valor;
        }

        private void PreencherProtesto(DocumentoCobranca documento, BancoSantanderCob240VendorSegmentoL segmentoL)
        {
            // The beneficiary-profile option writes code "3" and skips any protest message, so no
            // protest days are set.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.UtilizarPerfilBeneficiario)
            {
                segmentoL.CodigoProtesto = "3";
                return;
            }

            var enumDestinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && enumDestinoMensagenm.Contains(d.DestinoEnum));

            if (protesto != null)
            {
                segmentoL.CodigoProtesto = protesto.CodigoInstrucao;
                segmentoL.DiasProtesto = protesto.DiasAplicar.To<string>();
            }
            else
                segmentoL.CodigoProtesto = "0";
        }

        private BancoSantanderCob240VendorSegmentoK ObterSegmentoK(DocumentoCobranca documento)
        {
            var segmentoK = new BancoSantanderCob240VendorSegmentoK
            {
                Banco = ContaCorrenteCobranca.Banco,
                TipoInscricao = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroInscricao = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeComprador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoComprador = ObterEnderecoCompletoComprador(documento),
                BairroComprador = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepComprador = documento.Sacado.Cep.RemovaSimbolos(),
                CidadeComprador = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfComprador = documento.Sacado.Uf.EmMaiusculo(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoOperacional = ContaCorrenteCobranca.OutrasInformacoes2
            };
            return segmentoK;
        }

        private string ObterEnderecoCompletoComprador(DocumentoCobranca documento)
        {
            // Joins address type, street, number and complement with fixed separators; Trim only
            // removes outer spaces, so with an empty complement "Rua", "Sete", "10" give "RUA
            // SETE, 10 -".
            return (documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " " +
                    documento.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + ", " +
                    documento.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() + " - " +
                    documento.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()).Trim();
        }

        private int ObterLoteDeServico()
        {
            // Pre-increment, so the first batch gets 1.
            return ++LoteDeRegistro;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // The batch trailer is added before the file trailer is built, so the file trailer's
            // record count includes it.
            BancoSantanderCob240VendorTrailerLote trailerLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerLote);

            BancoSantanderCob240VendorTrailer trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private BancoSantanderCob240VendorTrailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts batch headers in the list; this class adds one, so the value is 1.
            int quantidadeLote = listaDeRegistros.Where(x => x.GetType() == typeof(BancoSantanderCob240VendorHeaderLote)).Cast<BancoSantanderCob240VendorHeaderLote>().Count();
            // The file trailer is not in the list yet, so one is added for it: three documents
            // give 1 + 1 + 6 + 1 = 9 records, plus 1 = 10.
            var quantidadeRegistro = listaDeRegistros.Count() + 1;
            var trailer = new BancoSantanderCob240VendorTrailer
            {
                Banco = ContaCorrenteCobranca.Banco,
                QuantidadeLote = quantidadeLote.To<string>(),
                QuantidadeRegistro = quantidadeRegistro.ToString(),
            };
            return trailer;
        }

        private BancoSantanderCob240VendorTrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Counts the batch trailer itself before its total is written.
            TotalRegistroLote++;
            // If no batch header is in the list, the batch number is left null rather than
            // throwing.
            var headerLote = (BancoSantanderCob240VendorHeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoSantanderCob240VendorHeaderLote));
            var trailerLote = new BancoSantanderCob240VendorTrailerLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = headerLote?.LoteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString()
            };
            return trailerLote;
        }

        private BancoSantanderCob240VendorHeader ObterRegistroHeaderArquivo()
        {
            var header = new BancoSantanderCob240VendorHeader
            {
                Banco = ContaCorrenteCobranca.Banco,
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                Convenio = ContaCorrenteCobranca.CodigoConvenio,
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO SANTANDER",
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                NumeroDaConta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDv = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                AgenciaContaDv = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgenciaEConta
            };
            return header;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1", and any other kind to "0".
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";

                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";

                default:
                    return "0";
            }
        }
    }
}
