/*
 * Builds the ordered records of a CNAB 240 billing remittance file for Banco BTG. It also supplies
 * the matching record types to a FileHelpers MultiRecordEngine through the base generator's two
 * overrides. The list holds one file header and one lot header, then a P and a Q segment for each
 * document of ContaCorrenteCobranca, with optional R, Y4 and Y52 segments after them, and finally
 * the lot trailer and file trailer. The builders share three instance counters: segment sequence,
 * lot number and records in the lot. Each builder advances them as it creates a record, so records
 * must be built in list order with the trailers last.
 */
using FileHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBTG.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBTG.Cnab240
{
    /// <summary>
    /// The counters below start at zero for each instance and are private, and nothing in this
    /// class resets them. Building the list twice on one instance therefore continues numbering
    /// from the first run.
    /// </summary>
    public class RemessaBancoBTGCob240 : BaseGerarArquivoRemessaCobranca
    {
        #region Propriedades
        /// <summary>
        /// Sequence number given to each P, Q, R, Y4 and Y52 segment, running across all documents.
        /// Headers and trailers don't take one.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Lot number source, incremented by ObterLoteDeServico. This class calls that method once,
        /// so the single lot is numbered 1.
        /// </summary>
        private int LoteDeRegistro { get; set; }
        /// <summary>
        /// Records counted into the lot trailer: the lot header, every segment actually built, and
        /// the lot trailer itself. With two documents that get only P and Q, this ends at 1 + 4 + 1
        /// = 6.
        /// </summary>
        private int TotalRegistroLote { get; set; }
        /// <summary>
        /// Matched against the invoice Ordem to pick the first invoice for segment Y52; ValorDois
        /// picks the second.
        /// </summary>
        private const int ValorUm = 1;
        private const int ValorDois = 2;
        /// <summary>
        /// Carteira code for which segment R is skipped and the second invoice is left out of Y52.
        /// It is compared by exact string equality, so "0100" does not match.
        /// </summary>
        private static string _carteira100 = "100";
        #endregion

        public RemessaBancoBTGCob240()
        {
            // Set at construction, before any list is built. ObterSegmentoP casts it back to
            // BancoBTGCob240Layout to read the NossoNumero mask.
            LayoutBancario = new BancoBTGCob240Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine is told of these nine record types, and the list from
            // CrieListaDeRegistros uses only these.
            return new MultiRecordEngine(typeof(BancoBTGCob240Header),
            typeof(BancoBTGCob240HeaderLote),
            typeof(BancoBTGCob240SegmentoP),
            typeof(BancoBTGCob240SegmentoQ),
            typeof(BancoBTGCob240SegmentoR),
            typeof(BancoBTGCob240SegmentoY4),
            typeof(BancoBTGCob240SegmentoY52),
            typeof(BancoBTGCob240TrailerLote),
            typeof(BancoBTGCob240Trailer));
        }

        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Order matters: the trailers read the finished list and the lot count, so they are
            // added after all segments.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }
        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeader);
        }

        /// <summary>
        /// Builds the single lot. The lot header comes first because it takes the lot number and
        /// adds 1 to the lot record count before any segment is built.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            var header = ObterHeaderLote();

            listaDeRegistros.Add(header);

            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var segmentoP = ObterSegmentoP(documento);

                // P and Q don't get the lot number from their builders, so it is copied from the
                // lot header here. R, Y4 and Y52 take it as a parameter instead.
                segmentoP.LoteDeServico = header.LoteDeServico;

                listaDeRegistros.Add(segmentoP);

                var segmentoQ = ObterSegmentoQ(documento);

                segmentoQ.LoteDeServico = header.LoteDeServico;

                listaDeRegistros.Add(segmentoQ);

                // Each optional builder returns null when its segment doesn't apply and then
                // leaves both counters untouched, so sequence numbers stay consecutive.
                var segmentoR = ObterSegmentoR(documento, header.LoteDeServico);

                if (segmentoR != null)
                    listaDeRegistros.Add(segmentoR);

                var segmentoY4 = ObterSegmentoY4(documento, header.LoteDeServico);

                if (segmentoY4 != null)
                    listaDeRegistros.Add(segmentoY4);

                var segmentoY52 = ObterSegmentoY52(documento, header.LoteDeServico);

                if (segmentoY52 != null)
                    listaDeRegistros.Add(segmentoY52);
            }
        }

        /// <summary>
        /// Joins street type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT".
        /// string.Concat treats null parts as empty, and the separators are always kept. For
        /// example, "RUA", "A", "10" and an empty complement give "RUA A, 10 -" once the trailing
        /// space is trimmed.
        /// </summary>
        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            var tipoDeLogradouro = new[]
            {
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var enderecoCompleto = string.Concat(tipoDeLogradouro).Trim();
            enderecoCompleto = enderecoCompleto.TrimStart(Array.Empty<char>());

            return enderecoCompleto;
        }

        /// <summary>
        /// Segment Y52 carries up to two invoices. It is null only when the document has no
        /// invoices at all. Any non-empty list yields a Y52, even if no invoice has Ordem 1 or 2,
        /// and then only the header fields are set.
        /// </summary>
        private BancoBTGCob240SegmentoY52 ObterSegmentoY52(DocumentoCobranca documento, string loteServico)
        {
            if (!documento.NotasFiscais.Any())
                return null;

            // True for carteira "100"; in that case the second invoice is never written.
            var NaoEnviarNotaFiscal = ContaCorrenteCobranca.Carteira.Codigo.Equals(_carteira100);
            // Counted before the fields are filled, because from here on the segment is always
            // returned.
            TotalRegistroLote++;

            // FirstOrDefault means that with duplicate Ordem values only the first match is used.
            // Either invoice may be null.
            var nfe = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == ValorUm);

            var nfs = documento.NotasFiscais.FirstOrDefault(n => n.Ordem == ValorDois);

            var segmentoY52 = new BancoBTGCob240SegmentoY52
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                CodigoRegistroOpcional = "52",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>()
            };

            // The first invoice is written only when it has a non-empty number, and it is the only
            // one that gets a value.
            if (!string.IsNullOrEmpty(nfe?.Numero))
            {
                segmentoY52.NotaFiscal1 = nfe.Numero;
                segmentoY52.DataNotaFiscal1 = nfe.DataEmissao.ToString("ddMMyyyy");
                segmentoY52.ChaveNotaFiscal1 = nfe.Chave;
                segmentoY52.ValorNotaFiscal1 = nfe.ValorNota ;
            }

            // The second invoice needs a non-empty number and a carteira other than "100". It gets
            // a number, date and key, but no value.
            if (string.IsNullOrEmpty(nfs?.Numero) || NaoEnviarNotaFiscal)
            {
                return segmentoY52;
            }

            segmentoY52.NotaFiscal2 = nfs.Numero;
            segmentoY52.DataNotaFiscal2 = nfs.DataEmissao.ToString("ddMMyyyy");
            segmentoY52.ChaveNotaFiscal2 = nfs.Chave;
            return segmentoY52;
        }

        private BancoBTGCob240SegmentoY4 ObterSegmentoY4(DocumentoCobranca documento, string loteServico)
        {
            // Both conditions must hold: the bank sends the slip by e-mail, and the payer has an
            // address. Otherwise there is no Y4 and nothing is counted.
            if (!documento.BancoEnviaBoletoPorEmail)
                return null;

            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail))
                return null;

            TotalRegistroLote++;
            var segmentoY4 = new BancoBTGCob240SegmentoY4
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                CodigoRegistroOpcional = "03",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                Email = documento.Sacado.EnderecoDeEmail
            };

            return segmentoY4;
        }

        /// <summary>
        /// Segment R carries discounts 2 and 3 and the fine, and is skipped for carteira "100".
        /// Only Multa and Desconto messages whose destination includes the remittance are
        /// considered.
        /// </summary>
        private BancoBTGCob240SegmentoR ObterSegmentoR(DocumentoCobranca documento, string loteServico)
        {
            if (ContaCorrenteCobranca.Carteira.Codigo.Equals(_carteira100))
                return null;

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

            var mensagensSegmentoR = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (mensagensSegmentoR.Count() == decimal.Zero)
                return null;

            // The discount with Codigo 1 goes to segment P instead, so only codes above 1 are kept
            // here, in ascending order.
            var mensagensCodigoUmeMaiorQue = mensagensSegmentoR.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > decimal.One).OrderBy(x => x.Codigo).ToList();

            var mensagemMulta = mensagensSegmentoR.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // Skips R when there is no discount above 1 and the fine exists with value zero. If
            // there is no fine at all, the lifted comparison null == 0 is false, so R is still
            // built. For example, a lone discount with Codigo 1 yields an R with only its header
            // fields.
            if (!mensagensCodigoUmeMaiorQue.Any() && mensagemMulta?.Valor == decimal.Zero)
                return null;

            // Counted and numbered only after every null exit has been passed.
            TotalRegistroLote++;
            var segmentoR = new BancoBTGCob240SegmentoR
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = loteServico,
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
            };
            // Only codes of exactly 2 and 3 are placed. A discount coded 4 or higher passes the
            // filter above but is not written.
            var desconto2 = mensagensCodigoUmeMaiorQue.FirstOrDefault(x => x.Codigo == 2);
            if (desconto2?.Codigo.To<decimal?>() > decimal.Zero)
            {
                segmentoR.CodigoDesconto2 = desconto2.CodigoInstrucao;
                segmentoR.ValorDesconto2 = desconto2.Valor;
                segmentoR.DataDesconto2 = desconto2.Data.ToString("ddMMyyyy");
            }
            var desconto3 = mensagensCodigoUmeMaiorQue.FirstOrDefault(x => x.Codigo == 3);
            if (desconto3?.Codigo.To<decimal?>() > decimal.Zero)
            {
                segmentoR.CodigoDesconto3 = desconto3.CodigoInstrucao;
                segmentoR.ValorDesconto3 = desconto3.Valor;
                segmentoR.DataDesconto3 = desconto3.Data.ToString("ddMMyyyy");
            }

            // The fine is written only with a positive Valor, even when it is percentual and its
            // amount is taken from Percentual.
            if (!(mensagemMulta?.Valor > decimal.Zero))
                return segmentoR;

            segmentoR.CodigoMulta = mensagemMulta.CodigoInstrucao;
            segmentoR.DataMulta = mensagemMulta.Data.ToString("ddMMyyyy");
            // Uses Percentual when the instruction code equals the string form of
            // TipoMultaEnum.Percentual's number, and Valor otherwise. The amount is formatted with
            // N2 and passed through RemoveCharacter with ",." before it is stored.
            segmentoR.ValorMulta = mensagemMulta.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString() ? mensagemMulta.Percentual.ToString("N2").RemoveCharacter(",.", "") : mensagemMulta.Valor.ToString("N2").RemoveCharacter(",.", "");

            return segmentoR;
        }

        /// <summary>
        /// Builds the one lot header, with fixed literals for layout, operation and service type.
        /// Agency and account keep only the text before the first hyphen, so "1234-5" gives "1234";
        /// their digits come from separate properties.
        /// </summary>
        private BancoBTGCob240HeaderLote ObterHeaderLote()
        {
            var headerLote = new BancoBTGCob240HeaderLote
            {
                CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                Banco = ContaCorrenteCobranca.Banco,
                DataGravacao = DateTime.Now.Date,
                LayoutLote = "060",
                TipoOperacao = "R",
                TipoServico = "01",
                LoteDeServico = ObterLoteDeServico().ToString(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                NumeroRemessa = ContaCorrenteCobranca.NumeroRemessa.To<string>(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                NumeroContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos()
            };

            // Counts the lot header itself in the lot record total.
            TotalRegistroLote++;
            return headerLote;
        }

        /// <summary>
        /// Segment P carries the title: account, carteira, dates, value, nosso numero, discount 1,
        /// interest and protest. For each document it is counted and numbered first, before Q.
        /// </summary>
        private BancoBTGCob240SegmentoP ObterSegmentoP(DocumentoCobranca documento)
        {
            TotalRegistroLote++;
            // The carteira loses its leading zeros, so "009" becomes "9". Emission is "1" when the
            // bank emits the slip, and "2" otherwise.
            var segmentoP = new BancoBTGCob240SegmentoP
            {
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos() ,
                NumeroContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                Banco = ContaCorrenteCobranca.Banco,
                CodigoCarteira = ContaCorrenteCobranca.Carteira.Codigo?.TrimStart('0'),
                DataVencimento = documento.DataVencimento.To<DateTime>(),
                Aceito = documento.Aceito,
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", ""),
                UsoDaEmpresa = documento.NumeroControle,
                DataEmissao = documento.DataDocumento.To<DateTime>(),
                ValorDoTitulo = documento.ValorDocumento,
                CodigoMoeda = 9.ToString(),
                TipoDocumento = "2",
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>(),
                EmissaoBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                DistribuicaoBoleto = ObterTipoDeDistribuicaoBoleto(documento),
                EspecieTitulo = documento.TipoDocumento,
                FormaDeCadastramento = "1",
                ValorAbatimento = documento.ValorAbatimento
            };

            // Nosso numero is sent when the bank neither emits the slip nor generates the number,
            // or for any action other than "01". Hyphens are removed and the result is cut to the
            // mask's length, so with a 6-character mask "12345-6" becomes "123456". A shorter
            // value makes Substring throw ArgumentOutOfRangeException.
            if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) || ContaCorrenteCobranca.AcaoRemessa != "01")
            {
                segmentoP.NossoNumero = documento.NossoNumero.RemoveCharacter("-", "").Substring(0, ((BancoBTGCob240Layout)LayoutBancario).PropriedadeDaLicenca.NossoNumeroMascara.Length);
            }

            // Write-off code and days are set only for a positive code; otherwise both stay unset.
            if (documento.CodigoBaixaDevolucao > decimal.Zero)
            {
                segmentoP.CodigoBaixaDevolucao = documento.CodigoBaixaDevolucao.ToString();
                segmentoP.DiasParaBaixaDevolucao = documento.DiasParaBaixaDevolucao.ToString();
            }

            // Only messages meant for the remittance, alone or together with the slip, feed
            // discount 1, interest and protest.
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Discount 1 is the first discount with Codigo exactly 1; codes 2 and 3 go to segment
            // R.
            var mensagemDesconto1 = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(d.DestinoEnum) && d.Codigo == decimal.One);
            if (mensagemDesconto1 != null)
            {
                segmentoP.CodigoDesconto1 = mensagemDesconto1.CodigoInstrucao;
                segmentoP.DataDesconto1 = mensagemDesconto1.Data.ToString("ddMMyyyy");
                segmentoP.ValorDesconto1 = mensagemDesconto1.Valor;
            }

            var mensagemJuros = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(d.DestinoEnum));
            if (mensagemJuros != null)
            {
                segmentoP.CodigoJuros = mensagemJuros.CodigoInstrucao;
                segmentoP.DataJuros = mensagemJuros.Data.ToString("ddMMyyyy");
                // Uses the fixed amount per day when the instruction code equals the string form
                // of ValorPorDia's number, and the Percentual otherwise. Either one is formatted
                // with N2 and run through RemovaSimbolos.
                string valor = mensagemJuros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() ? mensagemJuros.Valor.ToString("N2").RemovaSimbolos() : mensagemJuros.Percentual.ToString("N2").RemovaSimbolos();
                segmentoP.JurosDia = valor;
            }
            else
            {
                // Without an interest message the code is "3", and the date and daily amount stay
                // unset.
                segmentoP.CodigoJuros = "3";
            }

            PreencherProtesto(documento, destinoMensagenm, segmentoP);

            // The collecting agency fields are filled only when CendenteDifBoleto is set.
            if (!documento.CendenteDifBoleto)
                return segmentoP;

            // When the collecting agency differs, AgenciaCedente is expected as "agency-digit".
            // Without a hyphen, the digit is left unset.
            segmentoP.AgenciaCobranca = documento.AgenciaCedente?.Split('-')[0];
            // ElementAtOrDefault returns null when there is no second part.
            segmentoP.AgCobDigito = documento.AgenciaCedente?.Split('-').ElementAtOrDefault(1);
            return segmentoP;
        }

        private static void PreencherProtesto(DocumentoCobranca documento, List<DestinoMensagenEnum> destinoMensagenm, BancoBTGCob240SegmentoP segmentoP)
        {
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(d => d.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(d.DestinoEnum));

            // Negativar wins over any protest message and gives code "8" with the document's own
            // DiasProtesto. Otherwise a protest message supplies its code and DiasAplicar. Failing
            // both, the NaoProtestar code is used with no days.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                segmentoP.CodigoProtesto = "8";
                segmentoP.DiasProtesto = documento.DiasProtesto.To<string>();
            }
            else if (mensagemProtesto != null)
            {
                segmentoP.CodigoProtesto = mensagemProtesto.CodigoInstrucao;
                segmentoP.DiasProtesto = mensagemProtesto.DiasAplicar.To<string>();
            }
            else
                segmentoP.CodigoProtesto = TipoInstrucaoProtestoEnum.NaoProtestar.To<int>().ToString();
        }

        /// <summary>
        /// Maps how the slip is distributed. The two bank-sends cases give "1" and the two e-mail
        /// cases give "3". Company-sends, or any other value, gives "2".
        /// </summary>
        private string ObterTipoDeDistribuicaoBoleto(DocumentoCobranca documento)
        {
            switch (documento.TipoEmissaoDistribuicaoTituloEnum)
            {
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnvia:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnvia:
                    return "1";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.BancoEmiteEnviaEmail:
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteBancoEnviaEmail:
                    return "3";
                case TipoEmissaoDistribuicaoTituloGenericoEnum.EmpresaEmiteEnvia:
                    return "2";
                default:
                    return "2";
            }
        }

        /// <summary>
        /// Segment Q holds the payer and, if present, the guarantor. It is counted and numbered
        /// right after P.
        /// </summary>
        private BancoBTGCob240SegmentoQ ObterSegmentoQ(DocumentoCobranca documento)
        {
            TotalRegistroLote++;
            var segmentoQ = new BancoBTGCob240SegmentoQ
            {
                Banco = ContaCorrenteCobranca.Banco,
                TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDoSacado = ObterEnderecoCompletoDoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                CodigoMovimentoRemessa = ContaCorrenteCobranca.AcaoRemessa,
                TipoInscricaoSacador = ObterTipoDeInscricaoSacador(documento),
                InscricaoSacador = documento.SacadorAvalista?.CnpjCpf.RemovaSimbolos(),
                NomeDoSacador = documento.SacadorAvalista?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialRegistroLote = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return segmentoQ;
        }

        private string ObterTipoDeInscricaoSacador(DocumentoCobranca documento)
        {
            // Empty when the guarantor or its CNPJ/CPF is missing, so no inscription type is sent
            // without a number.
            return string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf) ? "" : ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
        }

        private int ObterLoteDeServico()
        {
            // Pre-increment, so the first call returns 1.
            return ++LoteDeRegistro;
        }

        /// <summary>
        /// The lot trailer must be added before the file trailer, because the file trailer's record
        /// total uses the list size.
        /// </summary>
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailerDoLote = ObterTrailerDoLote(listaDeRegistros);
            listaDeRegistros.Add(trailerDoLote);

            var trailer = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(trailer);
        }

        private BancoBTGCob240Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // QuantidadeLote counts the lot headers in the list, which is 1 here.
            // QuantidadeRegistro is the list size plus one for this trailer, which isn't added
            // yet. Two documents with only P and Q give 1 + 1 + 4 + 1 = 7 records, so the total is
            // 8.
            var quantidadeLote = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoBTGCob240HeaderLote))
                .Cast<BancoBTGCob240HeaderLote>().Count();
            var trailer = new BancoBTGCob240Trailer
            {
                Banco = ContaCorrenteCobranca.Banco,
                QuantidadeLote = quantidadeLote.To<string>(),
                QuantidadeRegistro = (listaDeRegistros.Count + 1).To<string>()
            };
            return trailer;
        }

        private BancoBTGCob240TrailerLote ObterTrailerDoLote(List<object> listaDeRegistros)
        {
            // Called before the lot trailer is in the list, so the count is incremented first and
            // the trailer counts itself.
            TotalRegistroLote++;
            // Takes the first lot header by exact type match. LoteDeServico stays null if none is
            // found.
            var headerLote = (BancoBTGCob240HeaderLote)listaDeRegistros.FirstOrDefault(x => x.GetType() == typeof(BancoBTGCob240HeaderLote));
            // The simple billing totals come only from P segments: their count and the sum of
            // ValorDoTitulo. For example, titles of 100.00 and 50.50 give 2 and 150.50.
            var qtdCobrancaSimples = listaDeRegistros.Count(x => x.GetType() == typeof(BancoBTGCob240SegmentoP));
            var segmentoPs = listaDeRegistros
                .Where(x => x.GetType() == typeof(BancoBTGCob240SegmentoP))
                .Cast<BancoBTGCob240SegmentoP>();

            var valorCobrancaSimples = segmentoPs.Sum(x => x.ValorDoTitulo);

            var trailerDoLote = new BancoBTGCob240TrailerLote
            {
                Banco = ContaCorrenteCobranca.Banco,
                LoteDeServico = headerLote?.LoteDeServico,
                QuantidadeRegistroLote = TotalRegistroLote.ToString(),
                QuantidadeTitulosCobrancaSimples = qtdCobrancaSimples.ToString(),
                TotalDosTitulosSimples = valorCobrancaSimples
            };
            return trailerDoLote;
        }

        /// <summary>
        /// The file header is not counted in the lot total and gets no sequence number. Unlike in
        /// the lot header, the company name here only has its accents removed; it is not uppercased
        /// or stripped of symbols.
        /// </summary>
        private BancoBTGCob240Header ObterRegistroHeaderArquivo()
        {
            var headerArquivo = new BancoBTGCob240Header
            {
                Banco = ContaCorrenteCobranca.Banco,
                TipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                CodigoConvenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().RemovaEspacos(),
                CodigoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataGeracao = DateTime.Today,
                HoraGeracao = DateTime.Now.ToString("HHmmss"),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos(),
                NomeDoBanco = "Banco BTG Pactual S.A.".EmMaiusculo(),
                SequencialArquivo = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                AgDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                NumeroContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
            };
            return headerArquivo;
        }

        /// <summary>
        /// A single counter runs across the whole file. It numbers the segments in order.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first segment gets 1. The first document then gets P=1, Q=2,
            // R=3, and the second document's P gets 4.
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps the inscription type to "2" for CNPJ, "1" for CPF, "9" for others and "0" for
        /// anything else. It is used for the company, the payer and the guarantor.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                case EnumTipoDeInscricaoGenerico.Outros:
                    return "9";
                default:
                    return "0";
            }
        }
    }
}
