/*
 * Builds a Bradesco CNAB 400 remittance for the collection account held by the base class, for the
 * four record types registered with a FileHelpers MultiRecordEngine. Records are produced in file
 * order: one header, then for each collection document a detail-1 record and, when it has extra
 * discounts or messages, a detail-2 record, then one trailer. Every record takes its sequence
 * number from one instance counter as it is built, so the order of the build calls fixes the
 * numbering. Detail-1 starts from the document's fields and is then overwritten by the first
 * matching discount, fine, interest and protest messages. Later discounts and the message texts go
 * to detail-2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATH.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATH
{
    public class RemessaBancoBradescoCob400Athena : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoBradescoCob400Athena()
        {
            // The layout object is only assigned here, for the base class; nothing else in this
            // class reads it.
            LayoutBancario = new BancoBradescoCob400LayoutAthena();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Each object returned by CrieListaDeRegistros must be an instance of one of these
            // four types for the engine to write it.
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderAthena),
                typeof(BancoBradescoCob400Detalhe1Athena),
                typeof(BancoBradescoCob400Detalhe2Athena),
                typeof(BancoBradescoCob400TrailerAthena));
        }
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // Sequence numbers are assigned while records are built, so header, details and
            // trailer must be added in this order. With one document that has a detail-2 record,
            // the numbers run header 1, detail-1 2, detail-2 3, trailer 4.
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
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                // Detail-1 is always written; detail-2 is added only when ObterRegistroDetalhe2
                // returns a record.
                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }
        private BancoBradescoCob400Detalhe2Athena ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Skip(1) leaves out the first discount, because PreencherDesconto1 already puts it
            // into detail-1. With three qualifying discounts, the second and third become
            // discounts 2 and 3 here, and a fourth would be ignored. Only messages meant for the
            // remittance (BoletoERemessa or Remessa) are counted.
            var mensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var mensagensDemaisTipos = documento.Mensagens.Where(x => (tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum))).ToList();
            // Returning before the counter is touched means a document without a detail-2 record
            // uses no sequence number.
            if (!mensagensDesconto.Any() && !mensagensDemaisTipos.Any())
                return null;

            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Athena()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            };

            var mensagemDesconto1 = mensagensDesconto.FirstOrDefault();
            if (mensagemDesconto1 != null)
            {
                registroDetalhe2.DataDesconto2 = mensagemDesconto1.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += mensagemDesconto1.Valor;
            }

            var mensagemDesconto2 = mensagensDesconto.Skip(1).FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                registroDetalhe2.DataDesconto3 = mensagemDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = mensagemDesconto2.Valor;
            }

            // Only the first message of each type is used, and the four types fill Mensagem1 to
            // Mensagem4 in the order fine, interest, protest, other. Each text is upper-cased and
            // has HTML tags stripped.
            var mensagemMulta = mensagensDemaisTipos.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                registroDetalhe2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemJuros = mensagensDemaisTipos.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
            {
                registroDetalhe2.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemProtesto = mensagensDemaisTipos.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemOutras = mensagensDemaisTipos.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Agency and account keep only the text before the first hyphen, so "1234-5" becomes
            // "1234". The account check digit comes from its own field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // This must run after the account-wide values above, because it overwrites them for
            // documents issued under a different assignor.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Agency is replaced only when the flag is set and AgenciaCedente is non-empty. The
        /// account is replaced only when ContaCedente is not blank. The digit changes only when
        /// that account has a hyphen, so "0012345-6" gives account "0012345" and digit "6", while
        /// "0012345" keeps the account-wide digit.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Athena registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente))
                return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;


            var arr = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = arr[0];
            if (arr.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = arr[1];
            }

        }

        private BancoBradescoCob400Detalhe1Athena ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Values set in the initializer are defaults. The Preencher calls below overwrite
            // several of them: discount date and value, daily interest, and both instruction
            // codes. The sequence number is drawn inside the initializer, so it follows the
            // header's number or the previous document's records.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Athena()
            {
                IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
                Aceite = documento.Aceito,
                EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2",
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0M ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };

            PreencherDesconto1(registroDetalhe1, documento);

            PreencherMulta(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherSacadorAvalista(registroDetalhe1, documento);

            PreencherChaveNfeSeNecessaio(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherChaveNfeSeNecessaio(BancoBradescoCob400Detalhe1Athena registroDetalhe1, DocumentoCobranca documento)
        {
            // Only the first linked invoice is looked at; if it has no key, ChaveNfe keeps the
            // record's default.
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();
            if (notaFiscal != null && !string.IsNullOrEmpty(notaFiscal.Chave))
                registroDetalhe1.ChaveNfe = notaFiscal.Chave;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {

            // For remittance action "01", when the bank prints the slip or generates the number,
            // the field is sent as "0". Otherwise the document's own number is sent without
            // symbols.
            if ((ContaCorrenteCobranca.AcaoRemessa == "01") && (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero))
            {
                return 0.ToString();
            }
            return documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Athena registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var desconto1 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (desconto1 == null)
                return;

            // The per-day bonus discount is filled only when the account allows discounts per day
            // of anticipation and the message's instruction code equals the per-calendar-day
            // discount type. The value is formatted with two decimals before symbols are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto1.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = desconto1.Valor.ToString("N2").RemovaSimbolos();
            }

            registroDetalhe1.DataLimiteDesconto = desconto1.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = desconto1.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Athena registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null)
                return;

            // A protest message replaces whatever instruction codes the document carried:
            // instruction 1 becomes "06" and instruction 2 the number of days in at least two
            // digits, so 5 gives "05" and 120 gives "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Athena registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros == null)
                return;

            // Replaces the JurosPorDia value set in the initializer with the first qualifying
            // interest message's value.
            registroDetalhe1.ValorJurosDia = juros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Athena registroDetalhe1,DocumentoCobranca documento)
        {
            // Nothing is written when there is no guarantor or the guarantor has no name.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The CPF/CNPJ is left-padded with zeros to 15 characters, or becomes fifteen zeros
            // when blank; "12345678901" gives "000012345678901". The name is appended directly,
            // and the whole string is then upper-cased with accents and symbols removed.
            var cnpjCpfSacadorFormatado = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
            var sacadorAvalista = cnpjCpfSacadorFormatado + documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Separators are always included, so empty parts leave them behind. If the helpers
            // leave these letters unchanged, type "RUA", street "FLORES", number "10", empty
            // complement and district "CENTRO" give "RUA FLORES, 10 - ,CENTRO".
            var enderecoCompleto = new[]
            {
                documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            var enderecoCompletoConcatenado = string.Concat(enderecoCompleto).Trim();
            enderecoCompletoConcatenado = enderecoCompletoConcatenado.TrimStart();
            return enderecoCompletoConcatenado;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Athena registroDetalhe1, DocumentoCobranca documento)
        {
            string codigoMultaNaoInformado = 0.ToString();
            string codigoMultaTaxaMensal = "2";
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null)
                return;

            registroDetalhe1.PercentualMulta = multa.Percentual;
            // The percentage is copied even when it is zero; the code becomes "2" only for a
            // positive percentage and "0" otherwise.
            registroDetalhe1.CodigoMulta = multa.Percentual > 0M ? codigoMultaTaxaMensal : codigoMultaNaoInformado;
        }


        /// <summary>
        /// Builds "0" + portfolio (3 digits) + agency (5) + account (7) + check digit. Portfolio
        /// "9", agency "1234-5", account "12345" and digit "6" give "00090123400123456".
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    // The per-slip account is left-padded to 7 digits like the account-wide
                    // one.
                    var dados = documento.ContaCedente.Split('-');
                    // The digit is cleared before parsing, so a per-document account without a
                    // hyphen gets no digit here. Detail-2 behaves differently and keeps the
                    // account-wide digit in that case.
                    digitoConta = string.Empty;
                    conta = dados[0].PadLeft(7, '0');
                    if (dados.Length > 1)
                    {
                        digitoConta = dados[1];
                    }
                }
            }

            var identificacaoDaEmpresaNoBanco = "0" + carteira + agencia + conta + digitoConta;
            return identificacaoDaEmpresaNoBanco;
        }
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }
        private BancoBradescoCob400TrailerAthena ObterTrailer()
        {
            // Built last, the trailer's sequence number equals the total number of records in the
            // file.
            var registroTrailler = new BancoBradescoCob400TrailerAthena()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTrailler;
        }
        private BancoBradescoCob400HeaderAthena ObterRegistroHeaderArquivo()
        {
            // The generation date is the current day when the list is built, and on a fresh
            // instance the header gets sequence number 1.
            var registroHeader = new BancoBradescoCob400HeaderAthena()
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().EmMaiusculo(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            return registroHeader;
        }
        private int SequencialRegistroArquivo { get; set; }
        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment makes the first call return 1. The counter is never reset, so a second
            // build on the same instance continues from where the previous one stopped.
            return ++SequencialRegistroArquivo;
        }


        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2" and CPF to "1"; any other value gives "0". The caller converts the
            // result to int.
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            return "0";
        }
        private const int Zero = 0;
    }
}
