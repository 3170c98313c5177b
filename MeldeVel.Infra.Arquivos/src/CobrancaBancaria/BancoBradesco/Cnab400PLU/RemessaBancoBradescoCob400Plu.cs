/*
 * Builds the ordered records of a Bradesco CNAB 400 billing remittance file and gives the base
 * class a FileHelpers MultiRecordEngine that knows the four record types. CrieListaDeRegistros
 * emits one header, then for each billing document a first detail record and, only when it is
 * needed, a second detail record, and finally one trailer. Every record takes its sequence number
 * from one shared counter at the moment it is built, so build order equals numbering order. Values
 * come from the inherited ContaCorrenteCobranca and from each DocumentoCobranca. A message counts
 * only when its destination is BoletoERemessa or Remessa.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PLU
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Bancos;
    using FileHelpers;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.Bancos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PLU.Registros;
    using MeldeVel.Infra.Tipos.Extensoes;

    /// <summary>
    /// Classe que representa o arquivo de Remessa Banco Bradesco CNAB400 PLU
    /// </summary>
    public class RemessaBancoBradescoCob400Plu : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;

        /// <summary>
        /// Running record number shared by header, details and trailer. It starts at 0 and is never
        /// reset in this class, so a second list built by the same instance keeps counting from
        /// where the first ended.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; } = 0;

        /// <summary>
        /// Construtor
        /// </summary>
        public RemessaBancoBradescoCob400Plu()
        {
            // The layout object is set here, so it is in place before any generation runs.
            LayoutBancario = new BancoBradescoCob400LayoutPlu();
        }

        /// <summary>
        /// The engine has to know each type the record list can hold; the list mixes header, both
        /// detail kinds and trailer objects.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            => new MultiRecordEngine(typeof(BancoBradescoCob400HeaderPlu),
                typeof(BancoBradescoCob400Detalhe1Plu), typeof(BancoBradescoCob400Detalhe2Plu), typeof(BancoBradescoCob400TrailerPlu));

        /// <summary>
        /// The order of these three calls fixes the numbering. With two documents where only the
        /// first needs a second detail, the numbers are header 1, detail1 2, detail2 3, detail1 4,
        /// trailer 5, so the trailer number equals the record count.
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
            // For each document the first detail is built before the second, so the second detail
            // always follows its own first detail in number and in position.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                // A null result takes no sequence number, because ObterRegistroDetalhe2 returns
                // before it calls the counter, so numbering has no gaps.
                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Returns null when the slip has no discount message beyond the first and no fine,
        /// interest, protest or other message aimed at the file. The first discount goes in the first
        /// record, so this record starts at the second discount.
        /// </summary>
        private BancoBradescoCob400Detalhe2Plu ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // These types are for messages only; discounts are gathered separately below.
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

            // Discounts keep their order in Mensagens. PreencherDesconto1 takes the first one with
            // the same filter, so Skip(1) keeps the two records in step. For example, discounts A,
            // B, C and D give A in detail 1, B as discount 2 and C as discount 3; D is not
            // written.
            var mensagensDescontoSegundoTerceiro = documento.Mensagens
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum))
                .Skip(1)
                .ToList();

            var mensagensMulta = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum))
                .ToList();

            // Returning here, before the counter is touched, keeps record numbers consecutive.
            if (!mensagensDescontoSegundoTerceiro.Any() && !mensagensMulta.Any())
                return null;

            // The sequence number is taken only after the record is known to be needed.
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Plu
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            var segundoDesconto = mensagensDescontoSegundoTerceiro.FirstOrDefault();
            if (segundoDesconto != null)
            {
                // ddMMyy writes day, month and a two-digit year as six digits.
                registroDetalhe2.DataDesconto2 = segundoDesconto.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += segundoDesconto.Valor;
            }

            var terceiroDesconto = mensagensDescontoSegundoTerceiro.Skip(1)
                .FirstOrDefault();

            if (terceiroDesconto != null)
            {
                registroDetalhe2.DataDesconto3 = terceiroDesconto.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = terceiroDesconto.Valor;
            }

            // Each message slot gets only the first message of its type; later messages of the
            // same type are not written to this record.
            var mensagemMulta = mensagensMulta.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                // Descriptions are upper-cased and have HTML tags removed before they go into the
                // fixed-width field.
                registroDetalhe2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemJuros = mensagensMulta.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
            {
                registroDetalhe2.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagemProtesto = mensagensMulta.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // mensagensMulta also holds the other type, so the first such message goes in
            // Mensagem4.
            var mensagemOutras = mensagensMulta.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            // Uses the same rule as detail 1, so both records of a document carry the same
            // NossoNumero.
            registroDetalhe2.NossoNumero = ObterNossoNumero(documento);
            // Branch and account keep only the part before '-'. The digit comes from the account's
            // own digit field. The next call may replace all three.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }


        /// <summary>
        /// Changes the record only when the document is flagged with a different cedente and has a
        /// branch. The account changes only when the document's account is not blank, and the digit
        /// only when that account contains '-'. Otherwise the file account's digit stays. Unlike
        /// ObterIdentificacaoDaEmpresaNoBanco, nothing is zero-padded here.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Plu registroDetalhe2)
        {
            if (!documento.CendenteDifBoleto || string.IsNullOrEmpty(documento.AgenciaCedente)) return;

            registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
            if (string.IsNullOrEmpty(documento.ContaCedente?.Trim())) return;

            // For example, "12345-6" gives account "12345" and digit "6", while "12345" changes
            // only the account.
            string[] infosConta = documento.ContaCedente.Split('-');
            registroDetalhe2.ContaCorrente = infosConta[0];
            if (infosConta.Length > 1)
            {
                registroDetalhe2.ContaCorrenteDigito = infosConta[1];
            }
        }

        private BancoBradescoCob400Detalhe1Plu ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The sequence number is taken inside this initializer, right after the previous
            // record's number. DataLimiteDesconto starts as the due date only when ValorDesconto
            // is positive; otherwise it is empty.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Plu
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

                NumeroDoDocumento = documento.NumeroDocumento!.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                InscricaoPagador = documento.Sacado.CnpjCpf!.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome!.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),

                Cep = documento.Sacado.Cep!.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",        
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorJurosDia = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento
            };

            // These run after the initializer and overwrite its fields only when a matching
            // message exists. The discount sets the date and value, juros sets ValorJurosDia, and
            // protest sets both instruction codes. Protest runs after the document codes were set,
            // so it replaces them.
            PreencherDesconto1(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        /// <summary>
        /// Writes "0" when the remittance action is "01" and the bank either issues the slip or
        /// generates the number. Otherwise it writes the document's own number with symbols
        /// removed, for example with action "02".
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? 0.ToString()
                : documento.NossoNumero!.RemovaSimbolos();
        }

        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Plu registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagemDesconto == null) return;

            // The per-day bonus is filled only when the account allows discount per day of advance
            // and the message's instruction code equals the per-day-elapsed discount type. The
            // value is formatted with N2, which uses the current culture's separators, before
            // symbols are removed.
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDesconto.CodigoInstrucao.To<int>() ==
                TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            // These replace the values set from documento.ValorDesconto, so the message's date is
            // used rather than the due date.
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        private void PreencherProtesto(BancoBradescoCob400Detalhe1Plu registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemProtesto == null) return;

            // Both of the document's instruction codes are replaced. The second becomes the
            // protest days as two digits, so 5 days gives "05".
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = mensagemProtesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Plu registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemJuros == null) return;

            // Replaces documento.JurosPorDia whenever a juros message exists.
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Plu registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is written unless a guarantor with a non-null name exists.
            if (documento.SacadorAvalista?.Nome == null) return;

            // The CPF/CNPJ is padded to 15 characters, or is fifteen zeros when it is missing or
            // blank. A digits-only "12345678909" becomes "000012345678909".
            var cpfCnpjSacador = string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())
                ? 0.ToString().PadLeft(15, '0')
                : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');

            // The document and the name share one field, with the 15-character document first and
            // the name straight after.
            string nomeSacadorAvlista = cpfCnpjSacador + documento.SacadorAvalista?.Nome;

            registroDetalhe1.SacadorAvalistaEComplemento =
                nomeSacadorAvlista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Gives "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT", for example "RUA FLORES, 10 - AP
        /// 2,CENTRO". The separators stay even when a part is empty, so no complement leaves " -
        /// ,". Null parts are concatenated as empty strings.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            string[] endereco =
            {
                documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ",",
                documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var enderecoConcatenado = string.Concat(endereco).Trim();

            enderecoConcatenado = enderecoConcatenado.TrimStart();

            return enderecoConcatenado;
        }

        private void PreencherMulta(BancoBradescoCob400Detalhe1Plu registroDetalhe1, DocumentoCobranca documento)
        {
            // "0" marks no fine and "2" marks a fine to charge.
            var codigoMultaNaoExiste = 0.ToString();
            var codigoMultaCobrar = "2";

            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemMulta = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagemMulta == null) return;

            registroDetalhe1.PercentualMulta = mensagemMulta.Percentual;
            // The percentage is copied even when it is zero; only the code depends on it being
            // positive.
            registroDetalhe1.CodigoMulta = mensagemMulta.Percentual > 0 ? codigoMultaCobrar : codigoMultaNaoExiste;
        }
        /// <summary>
        /// Builds "0" + wallet(3) + branch(5) + account(7) + digit. For example, wallet 9, branch
        /// 1234 and account 56789 with digit 0 give "0009012340056789" + "0". An account taken from
        /// the slip's own ContaCedente is padded the same way, and when it has no '-' the digit is
        /// left empty.
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            string agenciaSemDigitoVerificador = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agenciaSemDigitoVerificador = agenciaSemDigitoVerificador.PadLeft(5,'0');
            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            // The account has symbols removed before padding, while the branch is only cut at '-'.
            string contaSemDigitoVerificador = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7,'0');
            string digitoVerificadoDaConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

            // A document branch replaces the file branch only when it is not empty.
            if (documento.CendenteDifBoleto)
            {

                agenciaSemDigitoVerificador = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5,'0') : agenciaSemDigitoVerificador;

               // A blank document account keeps the file account and digit, even when the branch
               // was replaced above.
               if(!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    string[] infosConta = documento.ContaCedente.Split('-');
                    digitoVerificadoDaConta = string.Empty;
                    contaSemDigitoVerificador = infosConta[0].PadLeft(7,'0');
                    if (infosConta.Length > 1)
                    {
                        digitoVerificadoDaConta = infosConta[1];
                    }
                }
                
            }

            var identificacaoNoBanco = "0" + carteira + agenciaSemDigitoVerificador + contaSemDigitoVerificador + digitoVerificadoDaConta;
            return identificacaoNoBanco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built last, so it gets the highest sequence number, which is the total number of records
        /// including itself.
        /// </summary>
        private BancoBradescoCob400TrailerPlu ObterTrailer()
        {
            var registroDaLinha = new BancoBradescoCob400TrailerPlu
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroDaLinha;
        }

        /// <summary>
        /// Built before any other record, so it gets sequence number 1. DataGeracao is the day the
        /// list is built.
        /// </summary>
        private BancoBradescoCob400HeaderPlu ObterRegistroHeaderArquivo() => new()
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
            NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
        };

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = ++SequencialRegistroArquivo;
            return sequencial;
        }

        /// <summary>
        /// CNPJ maps to "2", CPF to "1" and any other value to "0". The caller converts the result
        /// to int.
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
    }
}
