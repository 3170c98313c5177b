/*
 * Builds the record list for a Bradesco CNAB 400 billing remittance file, written through a
 * FileHelpers MultiRecordEngine. CrieListaDeRegistros adds one header, then a detail 1 and an
 * optional detail 2 for each document in ContaCorrenteCobranca.DocumentosCobranca, then one
 * trailer. Each record takes its sequence number from the shared SequencialRegistroArquivo counter
 * at the moment it is built, so the numbers depend on the order in which records are created.
 * Detail 1 gets the first remittance-bound discount, fine, interest and protest data. Detail 2
 * carries any further discounts and the message texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using FileHelpers;

using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SOF.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SOF
{
    public class RemessaBancoBradescoCob400Sofisa : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Running record counter shared by header, details and trailer. It starts at 0, so the
        /// first number handed out is 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Used both as a number and, through ToString(), as the "0" code text in several fields.
        /// </summary>
        private const int Zero = 0;

        public RemessaBancoBradescoCob400Sofisa()
        {
            LayoutBancario = new BancoBradescoCob400LayoutSofisa();
        }

        /// <summary>
        /// Every record type added to the list must be registered here, including the Cob444 detail
        /// 1 variant that is chosen per document.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderSofisa),
                                         typeof(BancoBradescoCob400Detalhe1Sofisa),
                                         typeof(BancoBradescoCob400Detalhe2Sofisa),
                                         typeof(BancoBradescoCob400TrailerSofisa),
                                        typeof(BancoBradescoCob444Detalhe1Sofisa));
        }

        /// <summary>
        /// The order header, details, trailer matters: the header takes sequence 1 and the trailer
        /// takes the last number, which equals the total record count.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            List<Object> listaDeRegistros = new List<object>();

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

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Each document's detail 1 is built and numbered before its detail 2, so a document's
            // two records stay adjacent with consecutive numbers.
            foreach(DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if(registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoBradescoCob400Detalhe2Sofisa ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto,
                TipoMensagemEnum.Outras
            };

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // The first remittance-bound discount message is skipped because PreencherDesconto1
            // writes it to detail 1. For example, with discounts A, B and C, detail 2 gets B as
            // discount 2 and C as discount 3, and any fourth discount is not written.
            var registrosDesconto2 = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var registrosDemaisMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();


            // With no extra discount and no fine, interest, protest or other message, no detail 2
            // is written. The check runs before the sequence number is taken, so an omitted
            // detail 2 leaves no gap in the numbering.
            if (!registrosDesconto2.Any() && !registrosDemaisMensagens.Any())
                return null;

            // Detail 1 of this document already took its number, so detail 2 gets the next one.
            // For example, with header 1 and detail 1 at 2, this record gets 3.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Sofisa
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            IMensagem registroDesconto2 = registrosDesconto2.FirstOrDefault();
            if (registroDesconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = registroDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += registroDesconto2.Valor;
            }

            var registroDesconto3 = registrosDesconto2.Skip(1).FirstOrDefault();
            if (registroDesconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = registroDesconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = registroDesconto3.Valor;
            }

            // Message slots 1 to 4 are fixed by type: fine, interest, protest and other. Only the
            // first message of each type is used, uppercased and with HTML tags removed.
            var mensagem1 = registrosDemaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem1 != null)
            {
                registroDetalhe2.Mensagem1 = mensagem1.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagem2 = registrosDemaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem2 != null)
            {
                registroDetalhe2.Mensagem2 = mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagem3 = registrosDemaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem3 != null)
            {
                registroDetalhe2.Mensagem3 = mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagem4 = registrosDemaisMensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem4 != null)
            {
                registroDetalhe2.Mensagem4 = mensagem4.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Only the part before the first '-' is kept, so an agency "1234-5" becomes "1234".
            // The account number is cut the same way, and its check digit comes from a separate
            // field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // This runs last so that a per-document assignor can overwrite the agency and account
            // set just above.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

			return registroDetalhe2;
        }

        /// <summary>
        /// Applies only when CendenteDifBoleto is set and AgenciaCedente is not empty. The agency
        /// is always replaced, the account only when ContaCedente is not blank, and the check digit
        /// only when the account contains a '-'. For example, "98765-4" gives "98765" and "4",
        /// while "98765" leaves the digit taken from the current account.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Sofisa registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || String.IsNullOrEmpty(documento.AgenciaCedente))            
                return;
            
            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];

            if (String.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                return;

            var contaCorrente = documento.ContaCedente.Split('-');

            registroDetalhe2.ContaCorrente = contaCorrente[0];

            if (contaCorrente.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = contaCorrente[1];
            }
        }

        private BancoBradescoCob400Detalhe1Sofisa ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // When the document asks for invoice data, the Cob444 detail 1 is used, carrying the
            // key of the first invoice. The key is null when the document has no invoices.
            var registroDetalhe1 = documento.GerarRegistroNotaFiscalNaRemessa 
                                    ? new BancoBradescoCob444Detalhe1Sofisa { ChaveNFE = documento.NotasFiscais?.FirstOrDefault()?.Chave }
                                    : new BancoBradescoCob400Detalhe1Sofisa();

            registroDetalhe1.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroDetalhe1.Aceite = documento.Aceito;
            registroDetalhe1.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
            registroDetalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            registroDetalhe1.SeuNumero = documento.NumeroControle;

            // Returns "0" when the bank issues the slip or generates the number and the action
            // code is "01". Otherwise it returns the document's own number with symbols removed.
            registroDetalhe1.NossoNumero = ObterNossoNumero(documento);

            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter(" ", "-");
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();

            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

            registroDetalhe1.Endereco = ObterEnderecoCompletoSacado(documento);

            registroDetalhe1.Cep = documento.Sacado.Cep.RemovaSimbolos().RemoverAcentos();

            // The discount deadline defaults to the due date whenever a discount value exists.
            // PreencherDesconto1 may overwrite both this date and the value.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "";

            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            registroDetalhe1.Especie = documento.TipoDocumento;
            // Taken before the call that builds detail 2, so detail 1 always precedes its detail 2
            // in the numbering.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorJurosDia = documento.JurosPorDia;
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;

            // These calls must run after the plain assignments above. PreencherProtesto replaces
            // Instrucao1 and Instrucao2, and PreencherJuros replaces ValorJurosDia, whenever the
            // matching message exists.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string ObterChaveNotaFiscalSeNecessario(DocumentoCobranca documento)
        {
            return documento.GerarRegistroNotaFiscalNaRemessa ? documento.NotasFiscais?.FirstOrDefault()?.Chave : String.Empty;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                   ? Zero.ToString()
                   : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Only the first discount message whose destination includes the remittance is used; later
        /// ones go to detail 2.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemForcarZ00 = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagemForcarZ00 == null)
                return;

            // A per-day bonus discount is written only when the account enables it and the
            // message's instruction code equals DescontoValorPorDiaCorrido. The value is formatted
            // with two decimals and then stripped of symbols.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
              mensagemForcarZ00.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemForcarZ00.Valor.ToString("N2").RemovaSimbolos();
            }
            // The message's own date and value override the due-date defaults set in
            // ObterRegistroDetalhe1.
            registroDetalhe1.DataLimiteDesconto = mensagemForcarZ00.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemForcarZ00.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            
            if (mensagem == null)
                return;

            // A protest message forces instruction "06" and writes its day count with at least two
            // digits, so 5 becomes "05" and 120 stays "120".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagem.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            IMensagem mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            // Replaces the JurosPorDia value already assigned in ObterRegistroDetalhe1.
            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            // Without a guarantor name the field is left unset, even if a CPF/CNPJ is present.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The document number is left-padded with zeros to 15 characters, or fifteen zeros are
            // used when it is blank. For example, an 11-digit CPF gets four leading zeros. The
            // name follows directly with no separator, and the whole text is then uppercased and
            // stripped of accents and symbols.
            string cnpjCpfSacadorAvalista = String.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                                            ? 0.ToString().PadLeft(15, '0')
                                            : documento.SacadorAvalista.CnpjCpf.RemovaSimbolos().Trim().PadLeft(15, '0');

            var sacadorAvalistaNome = cnpjCpfSacadorAvalista + documento.SacadorAvalista?.Nome;
            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalistaNome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Pieces are joined in this order: type, street, ", " number, " - " complement, ","
            // district. Empty pieces still leave their separators in the text. When Sacado is
            // null, every piece is null and String.Concat treats each as empty.
            string[] array = new string[9]
            {
              documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              " ",
              documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              ", ",
              documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              " - ",
              documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
              ",",
              null
            };

            array[8] = documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            string text = String.Concat(array).Trim();
            return text.TrimStart(new char[0]);
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Sofisa registroDetalhe1, DocumentoCobranca documento)
        {
            // The fine code is "2" when the percentage is above zero and "0" otherwise; the
            // percentage itself is copied as given.
            string SEM_MULTA = Zero.ToString();
            string COM_MULTA = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            IMensagem mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null)
                return;

            registroDetalhe1.PercentualMulta = mensagem.Percentual;
            registroDetalhe1.CodigoMulta = mensagem.Percentual > Zero ? COM_MULTA : SEM_MULTA;
        }

        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            // Agency is the part before '-' padded to 5 digits, portfolio is padded to 3, and the
            // account is stripped of symbols and padded to 7.
            string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(05, '0');
            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(03, '0');
            string conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(07, '0');
            string digitoVerificadorConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // A per-document assignor replaces the agency when AgenciaCedente is set. It replaces
            // the account when ContaCedente is not blank, and then the check digit becomes empty
            // unless the account contains a '-'.
            if (documento.CendenteDifBoleto)
            {
                agencia = !String.IsNullOrEmpty(documento.AgenciaCedente)
                            ? documento.AgenciaCedente.Split('-')[0].PadLeft(05, '0')
                            : agencia;

                if (!String.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaCorrente = documento.ContaCedente.Split('-');

                    digitoVerificadorConta = string.Empty;

                    conta = contaCorrente[0].PadLeft(07, '0');

                    if (contaCorrente.Length > 1)
                    {
                        digitoVerificadorConta = contaCorrente[1];
                    }
                }
            }

            // Example: portfolio "9", agency "1234-5", account "98765" and digit "4" give
            // "0"+"009"+"01234"+"0098765"+"4" = "00090123400987654", 17 characters.
            string retorno = "0" 
                             + carteira 
                             + agencia 
                             + conta
                             + digitoVerificadorConta;

            return retorno;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoBradescoCob400TrailerSofisa ObterTrailer()
        {
            // Built after all details, so it takes the last number. For example, two documents
            // where only one has a detail 2 give header 1, detail 1 at 2, detail 2 at 3, detail 1
            // at 4, trailer 5.
            var registroTrailler = new BancoBradescoCob400TrailerSofisa
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTrailler;
        }
        
        private BancoBradescoCob400HeaderSofisa ObterRegistroHeaderArquivo()
        {
            // Bank code, literals and bank name are fixed. The header is built first, so on a
            // fresh instance it takes sequence 1. DataGeracao uses the local date.
            var registroHeaderArquivo = new BancoBradescoCob400HeaderSofisa
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            return registroHeaderArquivo;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment: the counter is advanced before its value is returned, so successive
            // calls give 1, 2, 3, and so on.
            return ++SequencialRegistroArquivo;
        }

        /// <summary>
        /// Maps CPF to "1" and CNPJ to "2"; any other type yields "0". ObterRegistroDetalhe1
        /// converts the result to int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
            }

            return Zero.ToString();
        }
    }
}
