/*
 * Builds the record list for a CNAB 400 collection remittance for bank 341 and hands it to a
 * FileHelpers MultiRecordEngine that knows the header, detail 1, 2 and 5, and trailer record
 * types. CrieListaDeRegistros writes one header, then for each collection document a type 1 detail
 * followed by an optional fine record (type 2) and an optional email/guarantor record (type 5),
 * and finally the trailer. Every record takes its NumeroSequencial from one shared counter at the
 * moment it is built, so build order fixes the numbering. Detail 1 is filled from the document and
 * account first, then helper methods read the document's messages and overwrite protest, interest,
 * discount and negativation fields in a fixed order.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI.Registros;
using FileHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI
{
    public class RemessaBancoItauCob400LsInt : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Starts at zero and is only advanced by ObterSequencialRegistroNoArquivo. Nothing in this
        /// class resets it, so a second list built by the same instance continues from the last
        /// number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private const string ContaDaEmpresa = "283";
        /// <summary>
        /// Written into the header's Identificador field.
        /// </summary>
        private const string IdentificadorDuplicata = ".";
        /// <summary>
        /// Entry action code. It is sent as the header's service code and compared with
        /// ContaCorrenteCobranca.AcaoRemessa to decide whether detail 2 and detail 5 are produced
        /// and whether detail 1 keeps NumeroControle as NossoNumero.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";

        public RemessaBancoItauCob400LsInt()
        {
            LayoutBancario = new BancoItauCob400LayoutLsInt();
        }

        /// <summary>
        /// Every object placed in the list by CrieListaDeRegistros must be one of these five types,
        /// or the engine cannot write it.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(
                typeof(BancoItauCob400HeaderLsInt),
                typeof(BancoItauCob400Detalhe1LsInt),
                typeof(BancoItauCob400Detalhe2LsInt),
                typeof(BancoItauCob400Detalhe5LsInt),
                typeof(BancoItauCob400TrailerLsInt));

        /// <summary>
        /// The order of the three calls matters: the header is built first and gets sequence 1, and
        /// the trailer is built last, so its sequence equals the total record count. Example: two
        /// documents with no optional records give header 1, details 2 and 3, trailer 4.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The per-document order is detail 1, then 2, then 5. The optional builders return
            // null before taking a sequence number, so a skipped record leaves no gap in the
            // numbering.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2OpcionalMulta(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);

                var registroDetalhe5 = ObterRegistroDetalhe5OpcionalEmail(documento);
                if (registroDetalhe5 != null) listaDeRegistros.Add(registroDetalhe5);
            }

        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer();
            listaDeRegistros.Add(trailer);
        }

        private BancoItauCob400HeaderLsInt ObterRegistroHeaderArquivo()
        {
            // The company name comes only from the first document: its field whose name matches
            // CampoNomeCedenteRemessa, compared in upper case. With no documents, or no matching
            // field, campoBuscar is null.
            var documentoCobranca = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
            var campoBuscar = documentoCobranca?.MeusCampos
                .FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());

            // A null or empty field value falls back to the assignor's registered name.
            var razaoSocial = string.IsNullOrEmpty(campoBuscar?.Valor?.ToString())
                ? ContaCorrenteCobranca.Cedente.Nome
                : campoBuscar?.Valor?.ToString()?.EmMaiusculo();

            // CodigoConvenio is left-padded with zeros to at least six characters, so "1234"
            // becomes "001234". The generation date is today's date without a time part.
            var header = new BancoItauCob400HeaderLsInt
            {
                CodigoBanco = "341",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                CodigoServico = AcaoRemessaEntradaTitulo,
                CodigoCadastro = ContaCorrenteCobranca.CodigoConvenio.PadLeft(6, '0')
                    .RemoverAcentos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeEmpresa = razaoSocial.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeBanco = "BANCO ITAU SA",
                NumeroSequencial = ObterSequencialRegistroNoArquivo().ToString(),
                Identificador = IdentificadorDuplicata
            };
            return header;
        }
        private BancoItauCob400Detalhe1LsInt ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Agencia and Conta keep only the text before the first hyphen, so "1234-5" becomes
            // "1234", and a value without a hyphen is kept whole. DescontoAte is the due date as
            // ddMMyy only when ValorDesconto is above zero; otherwise it is empty. Especie drops
            // leading zeros and pads back to two characters: "001" gives "01" and "0" gives "00".
            // DataMora defaults to the due date plus AplicarJurosAposDiaDoVencimento days, so with
            // 2 it is two days after the due date.
            var registroDetalhe1 = new BancoItauCob400Detalhe1LsInt()
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao),
                NumeroInscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                CodigoBanco = ContaCorrenteCobranca.Banco,
                Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                DvAgenciaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta.RemovaSimbolos(),
                Aceite = documento.Aceito,
                NumeroCarteira = documento.Carteira,
                CodigoCarteira = ContaCorrenteCobranca.Carteira.Tipo,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                NossoNumero = documento.NumeroControle,
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDocumento = documento.NumeroDocumento,
                ValorTitulo = documento.ValorDocumento,
                CodigoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                NumeroInscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Logradouro = ObterEnderecoCompletoSacado(documento),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = documento.Sacado.Uf.RemoverAcentos().RemovaSimbolos(),
                DescontoAte = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = ContaCorrenteCobranca.OutrasInformacoes1.TrimStart('0').PadLeft(2, '0')
                    .RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                DataMora = documento.DataVencimento.AddDays(documento.AplicarJurosAposDiaDoVencimento).ToString("ddMMyy"),
                NumeroSequencial = ObterSequencialRegistroNoArquivo().ToString(),
                Juros1Dia = documento.JurosPorDia,
                QtdMoeda = documento.QuantidadeMoeda,
                Abatimento = documento.ValorAbatimento,
            };

            // NossoNumero starts as NumeroControle. It is replaced by the document's own
            // NossoNumero, stripped of symbols, when the bank neither issues the slip nor
            // generates the number, or when the action is anything other than entry.
            if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) || AcaoRemessaEntradaTitulo != ContaCorrenteCobranca.AcaoRemessa)
            {
                registroDetalhe1.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            }

            // The instruction codes are copied only when present. The helpers below rely on the
            // document's codes being empty to decide which defaults to apply.
            if (!string.IsNullOrEmpty(documento.CodigoInstrucao1))
            {
                registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            }

            if (!string.IsNullOrEmpty(documento.CodigoInstrucao2))
            {
                registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            }
            // Order is significant. Protest days set here can be overwritten by
            // PreencherInstrucaoProtestoBaixaNegativacao. DataMora set by PreencherJuros can be
            // overwritten by the third discount date. The guarantor name is applied last, so it
            // replaces any discount text stored in SacadorAvalista.
            PreencherProtestoPadrao(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherDescontos2E3Avancado(registroDetalhe1, documento);
            PreencherInstrucaoProtestoBaixaNegativacao(documento, registroDetalhe1);
            PreencherSacadorAvalistaSeNecessario(documento, registroDetalhe1);
            return registroDetalhe1;
        }

        /// <summary>
        /// Sets the guarantor field only when the guarantor has a non-empty name. The name is
        /// upper-cased and stripped of accents, but its symbols are kept.
        /// </summary>
        private void PreencherSacadorAvalistaSeNecessario(DocumentoCobranca documento, BancoItauCob400Detalhe1LsInt registroDetalhe1)
        {
            if (!string.IsNullOrEmpty(documento.SacadorAvalista?.Nome))
            {
                registroDetalhe1.SacadorAvalista = documento.SacadorAvalista.Nome
                    .RemoverAcentos()
                    .EmMaiusculo();
            }
        }

        /// <summary>
        /// Uses the first protest message aimed at the remittance, where DestinoEnum is
        /// BoletoERemessa or Remessa. It writes only the record, not the document. A "10" or "09"
        /// set here is therefore not seen by the later negativation step, which reads the
        /// document's codes and may replace Instrucao1 with "66".
        /// </summary>
        private void PreencherProtestoPadrao(BancoItauCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
        {
            var destinosDasMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var protesto = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinosDasMensagens.Contains(x.DestinoEnum));
            if (protesto == null)
            {
                if (!string.IsNullOrEmpty(documento.CodigoInstrucao1)) return;

                var codigoInstrucao = "10"; //Não protestar
                registroDetalhe1.Instrucao1 = codigoInstrucao;
            }
            else
            {
                // Checks CodigoInstrucao1 as the branch above does; when set, only
                // the protest days are applied and the instruction code is left alone.
                if (string.IsNullOrEmpty(documento.CodigoInstrucao1))
                {
                    var codigoInstrucao = "09"; //Protestar
                    registroDetalhe1.Instrucao1 = codigoInstrucao;
                    registroDetalhe1.Prazo = protesto.DiasAplicar.ToString();
                }
                else registroDetalhe1.Prazo = protesto.DiasAplicar.ToString();
            }
        }

        /// <summary>
        /// When an interest message aimed at the remittance exists, its date and value replace the
        /// DataMora and daily interest defaults built into detail 1.
        /// </summary>
        private void PreencherJuros(BancoItauCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
        {
            var destinosDasMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var juros = documento.Mensagens
                .FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinosDasMensagens.Contains(x.DestinoEnum));
            if (juros == null) return;

            registroDetalhe1.DataMora = juros.Data.ToString("ddMMyy");
            registroDetalhe1.Juros1Dia = juros.Valor;
        }

        /// <summary>
        /// Discount messages with Codigo above 1, sorted by Codigo, supply the second and third
        /// discounts. They are packed into SacadorAvalista as two spaces, then a ddMMyy date (6
        /// characters), then a 13-digit value. Example: 1234.5 formatted with N2 gives "1,234.50"
        /// or "1.234,50" depending on culture. Removing both separators leaves "123450", which pads
        /// to "0000000123450", so the second-discount block is 21 characters long.
        /// </summary>
        private void PreencherDescontos2E3Avancado(BancoItauCob400Detalhe1LsInt registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Desconto };
            var destinosDasMensagens = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagens = documento.Mensagens
                .Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinosDasMensagens.Contains(x.DestinoEnum))
                .ToList();
            if (mensagens.Count() == 0) return;

            var mensagens23Desconto = mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1)
                .OrderBy(x => x.Codigo)
                .ToList();
            if (!mensagens23Desconto.Any()) return;

            var desconto2 = mensagens23Desconto.FirstOrDefault();
            var indicador2E3Desconto = " ".PadLeft(2);
            if (desconto2?.Codigo > 0)
            {
                indicador2E3Desconto += desconto2.Data.ToString("ddMMyy");
                indicador2E3Desconto += desconto2.Valor.ToString("N2").Replace(",", "").Replace(".", "").PadLeft(13, '0');

                // The string holds only the second discount at this point. If there is no third
                // discount, the method stops below and this value stays.
                registroDetalhe1.SacadorAvalista = indicador2E3Desconto;
            }
            var desconto3 = mensagens23Desconto.Skip(1).FirstOrDefault();
            if (!(desconto3?.Codigo > 0)) return;

            // Appending the third discount places its date at index 21. The Substring(21, 6) below
            // copies that date into DataMora as well.
            indicador2E3Desconto += desconto3.Data.ToString("ddMMyy");
            indicador2E3Desconto += desconto3.Valor.ToString("N2").Replace(",", "").Replace(".", "").PadLeft(13, '0');

            registroDetalhe1.SacadorAvalista = indicador2E3Desconto;
            registroDetalhe1.DataMora = indicador2E3Desconto.Substring(21, 6); //remessa = 509 a 514=Data_Juros_Mora Desconto3_Data (6)
        }
        /// <summary>
        /// Each matching rule overwrites Prazo, so the last one that applies wins. Protest days
        /// apply only when MensagemDeProtesto is false. Write-off days apply for instruction "02"
        /// or "03". "66" uses the protest days. All checks read the document's instruction codes,
        /// not the record's.
        /// </summary>
        private static void PreencherInstrucaoProtestoBaixaNegativacao(DocumentoCobranca documento, BancoItauCob400Detalhe1LsInt registroDetalhe1)
        {
            var listaCodigoInstrucoesParaProtestar = new List<string> { "09", "10" };
            if (!documento.MensagemDeProtesto && documento.DiasProtesto > 0 && (listaCodigoInstrucoesParaProtestar.Contains(documento.CodigoInstrucao1 ?? "") || listaCodigoInstrucoesParaProtestar.Contains(documento.CodigoInstrucao2 ?? "")))
                registroDetalhe1.Prazo = documento.DiasProtesto.ToString();

            var listaCodigoInstrucoesParaBaixa = new List<string> { "02", "03" };
            if (documento.DiasParaBaixaDevolucao > 0 && (listaCodigoInstrucoesParaBaixa.Contains(documento.CodigoInstrucao1 ?? "") || listaCodigoInstrucoesParaBaixa.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registroDetalhe1.Prazo = documento.DiasParaBaixaDevolucao.ToString();
            }

            var listaCodigoInstrucoesParaNegativar = new List<string> { "66" };
            if (documento.DiasProtesto > 0 && (listaCodigoInstrucoesParaNegativar.Contains(documento.CodigoInstrucao1 ?? "") || listaCodigoInstrucoesParaNegativar.Contains(documento.CodigoInstrucao2 ?? "")))
                registroDetalhe1.Prazo = documento.DiasProtesto.ToString();
            else if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar && documento.DiasProtesto > 0)
            {
                // For negativation, "66" goes into the first empty instruction slot. It is written
                // back to the document as well as the record, so the caller's document object is
                // changed.
                if (string.IsNullOrEmpty(documento.CodigoInstrucao1))
                {
                    documento.CodigoInstrucao1 = "66";
                    registroDetalhe1.Instrucao1 = "66";
                    registroDetalhe1.Prazo = documento.DiasProtesto.ToString();
                }
                else if (string.IsNullOrEmpty(documento.CodigoInstrucao2))
                {
                    documento.CodigoInstrucao2 = "66";
                    registroDetalhe1.Instrucao2 = "66";
                    registroDetalhe1.Prazo = documento.DiasProtesto.ToString();
                }
            }
        }
        /// <summary>
        /// Returns null, without using a sequence number, when the action is not entry, when there
        /// is no fine message aimed at the remittance, or when the chosen amount is zero.
        /// </summary>
        private BancoItauCob400Detalhe2LsInt ObterRegistroDetalhe2OpcionalMulta(DocumentoCobranca documento)
        {
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) return null;

            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa };
            var destinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum)).ToList();
            if (mensagens.Count() == 0) return null;

            var juros = mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Multa);

            // A fine message whose chosen value (Percentual or Valor) is zero is skipped.
            if (juros == null) return null;

            // When CodigoInstrucao equals the percentage fine type's number as text, the fine
            // amount is the message's Percentual. Any other code uses Valor. Example: a
            // fixed-value code with Valor 0 yields 0, and no record is produced.
            var multa = juros.CodigoInstrucao == TipoMultaEnum.Percentual.To<int>().ToString() ? juros.Percentual : juros.Valor;
            if (multa == 0) return null;

            var registro = new BancoItauCob400Detalhe2LsInt()
            {
                CodigoMulta = juros.CodigoInstrucao,
                DataMulta = juros.Data,
                ValorMulta = multa,
                NumeroSequencial = ObterSequencialRegistroNoArquivo().ToString(),
            };

            return registro;
        }

        /// <summary>
        /// Only for the entry action. The record is produced when the bank emails the slip and the
        /// payer has an address, or when the guarantor has a CNPJ/CPF. SacadorAvalista is read
        /// without a null check, so the document must carry a guarantor object here.
        /// </summary>
        private BancoItauCob400Detalhe5LsInt ObterRegistroDetalhe5OpcionalEmail(DocumentoCobranca documento)
        {
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo) return null;
            if ((!documento.BancoEnviaBoletoPorEmail || string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail)) && string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf)) return null;

            var registro = new BancoItauCob400Detalhe5LsInt()
            {
                EnderecoDeEmail = documento.Sacado.EnderecoDeEmail,
                NumeroSequencial = ObterSequencialRegistroNoArquivo().ToString(),
            };

            // The inscription type is set only when the guarantor has a document number. The
            // remaining guarantor fields are always assigned and may be empty.
            if (!string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf))
                registro.CodigoInscricao = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
            registro.NumeroInscricao = documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
            registro.Logradouro = ObterEnderecoCompletoSacadorAvalista(documento);
            registro.Bairro = documento.SacadorAvalista.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registro.Cidade = documento.SacadorAvalista.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registro.Estado = documento.SacadorAvalista.Uf?.EmMaiusculo();
            registro.Cep = documento.SacadorAvalista.Cep?.RemovaSimbolos();

            return registro;
        }

        /// <summary>
        /// Built after every other record, so its sequence number equals the number of records in
        /// the file, trailer included.
        /// </summary>
        private BancoItauCob400TrailerLsInt ObterTrailer()
        {
            var trailer = new BancoItauCob400TrailerLsInt()
            {
                NumeroSequencial = ObterSequencialRegistroNoArquivo().To<string>(),
            };
            return trailer;
        }

        /// <summary>
        /// Joins the parts as "type street, number - complement". A null part becomes empty, but
        /// its separator stays, and Trim removes only the outer spaces. Example: type T, street S,
        /// number N and no complement give "T S, N -".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var endereco = new[]
            {
                documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ",
                documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),", ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()," - ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var enderecoFinal = string.Concat(endereco).Trim().TrimStart();
            return enderecoFinal;
        }

        private static string ObterEnderecoCompletoSacadorAvalista(DocumentoCobranca documento)
        {
            // Returns an empty string when there is no guarantor or the guarantor's street is
            // blank. In that case no separators are produced.
            if (string.IsNullOrEmpty(documento.SacadorAvalista?.Endereco?.Trim())) return string.Empty;

            var endereco = new[]
            {
                documento.SacadorAvalista.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ",
                documento.SacadorAvalista?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),", ",
                documento.SacadorAvalista?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()," - ",
                documento.SacadorAvalista?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var enderecoFinal = string.Concat(endereco).Trim().TrimStart();
            return enderecoFinal;
        }

        /// <summary>
        /// Maps CNPJ to "2", CPF to "1", and any other value to "0". It is used for the assignor,
        /// the payer and the guarantor.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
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

        private int ObterSequencialRegistroNoArquivo()
        {
            // The counter is incremented before it is returned, so the first record built gets 1
            // and each later call returns one more.
            return ++SequencialRegistroArquivo;
        }
    }
}
