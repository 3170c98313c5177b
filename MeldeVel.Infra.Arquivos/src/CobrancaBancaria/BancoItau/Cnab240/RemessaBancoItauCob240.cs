/*
 * Builds the record list for an Itaú CNAB 240 collection remittance and tells the engine which
 * record types it writes. CrieListaDeRegistros first fills in the bank code. It then appends a
 * file header and one lot. The lot holds a lot header, a P and a Q segment per collection document
 * with an optional R segment after them, and a lot trailer. The file trailer comes last. Three
 * counters on the instance are shared by the builders: a file-wide record sequence, the lot number
 * and the running count of records in the lot, so the call order decides the numbers written. Both
 * trailers are derived by scanning the list already built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240
{
    public class RemessaBancoItauCob240 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Next sequence number handed out by ObterSequencialRegistroNoArquivo. It starts at 0, so
        /// the file header takes 0 and the first P segment takes 1. The count runs on across the
        /// whole file and does not restart per lot.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Last lot number issued; ObterLoteDeServico pre-increments it, so the first lot is 1.
        /// </summary>
        private int LoteDeRegistro { get; set; }
        /// <summary>
        /// Records counted inside the lot: the lot header, each P and Q, each R actually produced,
        /// and the lot trailer itself. For example, two documents without R give 1 + 2 + 2 + 1 = 6.
        /// None of the three counters is reset in this class, so building the list twice on one
        /// instance continues the numbering.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoItauCob240()
        {
            LayoutBancario = new BancoItauCob240Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Each object in the list is written using its registered record type, so any record
            // type added to the list must also be listed here.
            return new MultiRecordEngine(typeof(BancoItauCob240Header),
                typeof(BancoItauCob240HeaderLote),
                typeof(BancoItauCob240SegmentoP),
                typeof(BancoItauCob240SegmentoQ),
                typeof(BancoItauCob240SegmentoR),
                typeof(BancoItauCob240SegmentoY),
                typeof(BancoItauCob240TrailerLote),
                typeof(BancoItauCob240Trailer)
            );
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<Object>();

            // Falls back to the account's bank code only when Banco is null. It must run before
            // the builders, because the R segment copies ContaCorrenteCobranca.Banco.
            ContaCorrenteCobranca.Banco = ContaCorrenteCobranca.Banco ?? ContaCorrenteCobranca.ContaCedente.CodigoDoBanco;

            // The order is required: the file header takes sequence 0 before any segment, and both
            // trailers count what is already in the list.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerArquivo = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(headerArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            var headerLote = ObterHeaderLote();

            listaDeRegistros.Add(headerLote);

            // Each document yields P then Q, in that order, so P gets the lower sequence number.
            // An R follows only when ObterSegmentoR returns one.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoP = ObterSegmentoP(documento, headerLote.LoteDeServico);

                segmentoP.LoteDeServico = headerLote.LoteDeServico;
                listaDeRegistros.Add(segmentoP);

                var segmentoQ = ObterSegmentoQ(documento, headerLote.LoteDeServico);

                segmentoQ.LoteDeServico = headerLote.LoteDeServico;

                listaDeRegistros.Add(segmentoQ);

                var segmentoR = ObterSegmentoR(documento, headerLote.LoteDeServico);

                if (segmentoR != null)
                {
                    listaDeRegistros.Add(segmentoR);
                }
            }

            // The lot trailer is built after all segments are in the list, because it counts and
            // sums the P segments found there.
            var TrailerLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(TrailerLote);
        }

        private BancoItauCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Desconto
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only fine and discount messages aimed at the remittance (alone or together with the
            // slip) are considered.
            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // With no such message there is no R segment, and no counter is touched.
            if (mensagens.Count() == 0)
                return null;

            // Discount code 1 goes to the P segment in PreencherDesconto1. Only codes above 1 are
            // collected here, and of those only 2 and 3 are written below.
            var descontos = mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1)
                .OrderBy(x => x.Codigo).ToList();

            var multa = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // The segment is also skipped when there are no extra discounts and the fine value is
            // zero. Counters are advanced only after these checks, so a skipped R consumes neither
            // a lot count nor a sequence number.
            if (!descontos.Any() && multa?.Valor == 0)
                return null;

            TotalRegistroLote++;

            var segmentoR = new BancoItauCob240SegmentoR
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa
            };

            var desconto2 = descontos.FirstOrDefault(x => x.Codigo == 2);

            // The cast makes the comparison false when desconto2 is null, so this acts as the
            // presence check. Dates are written as eight digits, day then month then year.
            if ((int?)desconto2?.Codigo > 0)
            {
                segmentoR.ValorDesconto2 = desconto2.Valor;
                segmentoR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }

            var desconto3 = descontos.FirstOrDefault(x => x.Codigo == 3);

            if ((int?)desconto3?.Codigo > 0)
            {
                segmentoR.ValorDesconto3 = desconto3.Valor;
                segmentoR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // Without a fine of positive value, the segment is returned with only its discount
            // fields filled.
            if (!(multa?.Valor > 0))
                return segmentoR;

            segmentoR.CodigoMulta = multa.CodigoInstrucao;
            segmentoR.DataMulta = multa.Data.ToString("ddMMyyyy");

            // When the instruction code equals the numeric text of TipoMultaEnum.Percentual, the
            // percentage goes in the field; otherwise the amount does.
            var valor = multa.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString()
              ? multa.Percentual
              : multa.Valor;

            // "N2" gives two decimals with the current culture's separators; for example, 1234.5
            // becomes "1,234.50" under an English culture. The text then passes through
            // RemovaSimbolos and is left-padded with zeros to 15 characters.
            segmentoR.ValorMulta = valor.ToString("N2")
              .RemovaSimbolos()
              .PadLeft(15, '0');

            return segmentoR;
        }

        private BancoItauCob240HeaderLote ObterHeaderLote()
        {
            // Looks for the custom field on the first document whose name matches
            // CampoNomeCedenteRemessa, compared in upper case. With no documents the result is
            // null.
            var campoNomeCedente = ContaCorrenteCobranca
                .DocumentosCobranca.FirstOrDefault()?.MeusCampos
                .FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());

            // A null or empty custom value falls back to the assignor's name. Either way the text
            // is upper-cased and stripped of accents and symbols.
            var nomeCedente = string.IsNullOrEmpty(campoNomeCedente?.Valor?.ToString())
              ? ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
              : campoNomeCedente.Valor.ToString().EmMaiusculo().RemoverAcentos().RemovaSimbolos();


            // Split('-')[0] keeps the part before the first hyphen, so "1234-5" gives "1234", and
            // text without a hyphen is kept whole. The lot number comes from the lot counter, and
            // the segments and the lot trailer copy it.
            var headerLote = new BancoItauCob240HeaderLote
            {
                Banco = "341",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                DataGravacao = DateTime.Now.Date,
                LayoutLote = "040",
                TipoOperacao = "R",
                TipoServico = "01",
                LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa = nomeCedente,
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemoverAcentos(),
                NumeroSeqRetorno = ContaCorrenteCobranca.NumeroRemessa.To<string>()
            };

            // The lot header is the first record counted in the lot.
            TotalRegistroLote++;
            return headerLote;
        }

        private BancoItauCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento, string codigoDoLote)
        {
            // Counted before the sequence number is taken, and before Q, so P gets the lower
            // number.
            TotalRegistroLote++;
            // The title value is sent gross, and the rebate is sent in its own field for the bank
            // to deduct.
            var valorDocumentoAbatimento = documento.ValorDocumento;

            // The title value is rounded to two places here, and the lot trailer later sums these
            // rounded values. The sequence number comes from the file-wide counter.
            var segmentoP = new BancoItauCob240SegmentoP
            {
                NossoNumeroComDigito = documento.NossoNumero.RemoverAcentos().RemovaSimbolos(),
                Banco = "341",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                NumeroDaCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                Aceito = documento.Aceito,
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento,
                SeuNumero = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorDoTitulo = valorDocumentoAbatimento.ArredondaPara2Decimal(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                EspecieTitulo = documento.TipoDocumento,
                LoteDeServico = codigoDoLote,
                ValorAbatimento = documento.ValorAbatimento
            };


            // Each helper writes its fields only when its message or setting exists and leaves the
            // rest untouched.
            PreencherDesconto1(documento, segmentoP);

            PreencherJuros(documento, segmentoP);

            PreencherProtesto(documento, segmentoP);

            // The collection agency is filled only when CendenteDifBoleto is set.
            if (!documento.CendenteDifBoleto) return segmentoP;

            segmentoP.AgenciaCobranca = documento.AgenciaCedente.RemovaSimbolos();


            return segmentoP;
        }

        private static void PreencherProtesto(DocumentoCobranca documento, BancoItauCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var protesto = documento.Mensagens.FirstOrDefault(d =>
                d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));


            // The Negativar setting takes precedence over any protest message: code "7" with the
            // document's own day count, and the message is ignored.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                segmentoP.CodigoProtesto = "7";
                segmentoP.DiasProtesto = documento.DiasProtesto.To<string>();
                return;
            }

            // With no protest message and no Negativar, both protest fields stay unset.
            if (protesto == null) return;

            segmentoP.CodigoProtesto = protesto.CodigoInstrucao;
            segmentoP.DiasProtesto = protesto.DiasAplicar.To<string>();
        }

        private static void PreencherDesconto1(DocumentoCobranca documento, BancoItauCob240SegmentoP segmentoP)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Write-off/return data is filled here independently of the discount, and only when
            // its code is positive.
            if (documento.CodigoBaixaDevolucao > 0)
            {
                segmentoP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmentoP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }


            // Only the first discount message with code 1 and a remittance destination is used;
            // codes 2 and 3 go to the R segment.
            var desconto = documento.Mensagens.FirstOrDefault(m =>
                m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum) &&
                m.Codigo == 1);

            if (desconto == null)
                return;

            segmentoP.DataDesconto1 = desconto.Data.ToString("ddMMyyyy");
            segmentoP.ValorDesconto1 = desconto.Valor;
        }

        private static void PreencherJuros(DocumentoCobranca documento, BancoItauCob240SegmentoP segmentoP)
        {
            // Takes the first interest message aimed at the remittance; its Valor becomes the
            // daily interest and its date the start date.
            var juros = documento.Mensagens.FirstOrDefault(d =>
                d.TipoEnum == TipoMensagemEnum.Juros &&
                (d.DestinoEnum == DestinoMensagenEnum.Remessa || d.DestinoEnum == DestinoMensagenEnum.BoletoERemessa));

            if (juros == null)
                return;

            segmentoP.DataJuros = juros.Data.ToString("ddMMyyyy");
            segmentoP.JurosDia = juros.Valor;
        }

        private BancoItauCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento, string codigoDoLote)
        {
            TotalRegistroLote++;
            // A null guarantor CnpjCpf or Nome leaves the matching field null. The guarantor type
            // is empty whenever CnpjCpf is null or empty.
            var segmentoQ = new BancoItauCob240SegmentoQ
            {
                Banco = "341",
                TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDoSacado = ObterEnderecoCompletoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                AcaoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento),
                InscricaoSacador = documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                LoteDeServico = codigoDoLote
            };

            return segmentoQ;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Null parts become empty strings, but the separators stay. With street type "RUA",
            // street "A", number "10" and no complement, this gives "RUA A, 10 - ", trimmed to
            // "RUA A, 10 -". With every part null it gives " ,  - ", trimmed to ",  -".
            var enderecoCompleto = string.Concat(
                documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos());

            return enderecoCompleto.Trim().TrimStart();
        }

        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            // With no guarantor CNPJ/CPF the type code is empty instead of the "0" that
            // ObterTipoDeInscricao would return.
            return string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf)
              ? ""
              : ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
        }

        private int ObterLoteDeServico()
        {
            // Pre-increment, so the first call returns 1.
            return ++LoteDeRegistro;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            // The file trailer must be added last, because it counts every record already in the
            // list.
            var Trailler = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(Trailler);
        }

        private BancoItauCob240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // Counts lot headers by exact type; AdicioneRegistros adds one, so this is 1 here.
            var TotalDeLotes = listaDeRegistros
              .Where(x => x.GetType() == typeof(BancoItauCob240HeaderLote))
              .Cast<BancoItauCob240HeaderLote>()
              .Count();

            // The +1 counts the trailer itself, which is not yet in the list. For example, file
            // header, lot header, two P, two Q and the lot trailer make 7 records, written as 8.
            var trailer = new BancoItauCob240Trailer
            {
                Banco = "341",
                QuantidadeLote = TotalDeLotes.To<string>(),
                QuantidadeRegistro = (listaDeRegistros.Count + 1).To<string>()
            };

            return trailer;
        }

        private BancoItauCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Incremented first so the lot trailer counts itself in QuantidadeRegistroLote.
            TotalRegistroLote++;
            // Copies the lot number from the first lot header in the list; with none, the field is
            // null.
            var headerLote =
              (BancoItauCob240HeaderLote)listaDeRegistros.FirstOrDefault(x =>
                x.GetType() == typeof(BancoItauCob240HeaderLote));

            // Counts P segments only, one per document, as the number of simple-collection titles.
            var TotalDeTituloCobrancaSimples = listaDeRegistros
              .Count(x => x.GetType() == typeof(BancoItauCob240SegmentoP));

            var segmentosP = listaDeRegistros
              .Where(x => x.GetType() == typeof(BancoItauCob240SegmentoP))
              .Cast<BancoItauCob240SegmentoP>();

            var valorDosTitulos = segmentosP.Sum(x => x.ValorDoTitulo);

            var TrailerDoLote = new BancoItauCob240TrailerLote
            {
                Banco = "341",
                LoteDeServico = headerLote?.LoteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString(),
                QuantidadeTituloCobrancaSimples = TotalDeTituloCobrancaSimples.ToString(),
                ValorTituloCobrancaSimples = valorDosTitulos
            };

            return TrailerDoLote;
        }

        private BancoItauCob240Header ObterRegistroHeaderArquivo()
        {
            // Same custom-field lookup as the lot header, but here only a null value falls back to
            // the assignor's name, so an empty custom value is kept.
            string nomeCedente =
              ContaCorrenteCobranca
                .DocumentosCobranca.FirstOrDefault()?.MeusCampos
                .FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo())?.Valor?.ToString().EmMaiusculo().RemoverAcentos().RemovaSimbolos() ??
              ContaCorrenteCobranca.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();


            // The remittance code is the enum's integer value. On a fresh instance this is the
            // first sequence call, so the file header gets 0.
            var header = new BancoItauCob240Header
            {
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Banco = "341",
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss").RemovaSimbolos(),
                NomeDaEmpresa = nomeCedente,
                NomeDoBanco = "BANCO ITAU SA",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                LayoutArquivo = "040"
            };

            return header;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Post-increment: returns the current value, then advances it.
            return SequencialRegistroArquivo++;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // Maps CNPJ to "2" and CPF to "1"; any other value falls through to "0".
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }
    }
}
