/*
 * Builds the fixed-width collection remittance file as the FileHelpers record list that the base
 * class writes. CrieListaDeRegistros adds one header, then for each document a type-1 detail (or
 * its invoice-key variant) and, when the document has extra discounts or messages, a type-2
 * detail, and finally one trailer. Every record takes its sequence number from the shared counter
 * at the moment it is built, so the build order is the file order. Account, agency, wallet and
 * action data come from the inherited ContaCorrenteCobranca. Only messages whose destination is
 * BoletoERemessa or Remessa are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC
{
    public class RemessaBancoBradescoCob400Fdic : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Compared against the document's decimal discount to decide whether a default discount
        /// date is written.
        /// </summary>
        private const Int32 Zero = 0;
        /// <summary>
        /// Record counter shared by the header, detail and trailer builders. It is only changed
        /// through ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Fdic()
        {
            // Assigned to the base-class property so the base class works with this bank's layout.
            LayoutBancario = new BancoBradescoCob400LayoutFdic();
        }

        /// <summary>
        /// The engine must know every concrete record type placed in the list.
        /// BancoBradescoCob444Detalhe1Fdic is listed separately because its objects keep that
        /// runtime type even when held as a Detalhe1.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => 
            new MultiRecordEngine(typeof(BancoBradescoCob400HeaderFdic), typeof(BancoBradescoCob400Detalhe1Fdic), typeof(BancoBradescoCob444Detalhe1Fdic), typeof(BancoBradescoCob400Detalhe2Fdic), typeof(BancoBradescoCob400TrailerFdic));

        /// <summary>
        /// The order of these three calls fixes the numbering. For two documents where only the
        /// second has type-2 data, the numbers are header 1, detail1 2, detail1 3, detail2 4,
        /// trailer 5.
        /// </summary>
        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }
        
        private    void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        /// <summary>
        /// Detail 1 is built before detail 2 so that a type-2 record always takes the number right
        /// after its own type-1 record.
        /// </summary>
        private    void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2); 
            }
        }

        /// <summary>
        /// Returns null when the document has no second or third discount and no fine, interest,
        /// protest or other message, so no record is written for it.
        /// </summary>
        private BancoBradescoCob400Detalhe2Fdic ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            // Skip(1) drops the first qualifying discount, which PreencherDesconto1 already puts
            // in the type-1 record. The next two become discounts 2 and 3, and any further ones
            // are ignored.
            IEnumerable<IMensagem> mensagensDesconto = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            
            List<TipoMensagemEnum> tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // This return comes before a sequence number is taken, so a skipped record leaves no
            // gap in the numbering.
            if (!mensagensDesconto.Any() && !mensagens.Any()) return null;
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Fdic();

            registroDetalhe2.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            
            IMensagem mensagemDesconto2 = mensagensDesconto?.FirstOrDefault();
            if (mensagemDesconto2 != null)
            {
                registroDetalhe2.DataDesconto2 = mensagemDesconto2.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto2 += mensagemDesconto2.Valor;
            }

            IMensagem mensagemDesconto3 = mensagensDesconto?.Skip(1).FirstOrDefault();
            if (mensagemDesconto3 != null)
            {
                registroDetalhe2.DataDesconto3 = mensagemDesconto3.Data.ToString("ddMMyy");
                registroDetalhe2.ValorDesconto3 = mensagemDesconto3.Valor;
            }
            
            // Only the first message of each type is used. Fine goes to Mensagem1, interest to
            // Mensagem2, protest to Mensagem3 and other to Mensagem4, each in upper case with HTML
            // tags removed.
            IMensagem mensagemMulta = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
            {
                registroDetalhe2.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            IMensagem mensagemJuros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
            {
                registroDetalhe2.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            IMensagem mensagemProtesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
            {
                registroDetalhe2.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml();
            }
            
            IMensagem mensagemOutros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemOutros != null)
            {
                registroDetalhe2.Mensagem4 = mensagemOutros.Descricao.EmMaiusculo().RemoverTagHtml();
            }
            
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            // Split('-')[0] keeps only the part before the check digit, so "1234-5" becomes
            // "1234". The account's check digit is sent in its own field.
            registroDetalhe2.Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            registroDetalhe2.NumeroCarteira = ContaCorrenteCobranca.Carteira.Codigo;
            registroDetalhe2.ContaCorrente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0];
            registroDetalhe2.ContaCorrenteDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

            // Must run after the file-account defaults above because it overwrites them.
            PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(documento, registroDetalhe2);

            return registroDetalhe2;
        }

        /// <summary>
        /// Acts only when CendenteDifBoleto is set and AgenciaCedente is non-empty. If ContaCedente
        /// is blank, only the agency changes. If it is "98765-4", the account becomes "98765" and
        /// the digit "4". Without a '-', the file account's digit is kept here, unlike in
        /// ObterIdentificacaoDaEmpresaNoBanco.
        /// </summary>
        private static void PreencherQuandoOCedenteDoArquivoForDiferenteDoBoleto(DocumentoCobranca documento, BancoBradescoCob400Detalhe2Fdic registroDetalhe2)
        {
            if (documento.CendenteDifBoleto
                && !string.IsNullOrEmpty(documento.AgenciaCedente))
            {
                registroDetalhe2.Agencia = documento.AgenciaCedente.Split('-')[0];
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaContaCedente = documento.ContaCedente.Split('-');
                    registroDetalhe2.ContaCorrente = contaContaCedente[0];
                    if (contaContaCedente.Length > 1)
                    {
                        registroDetalhe2.ContaCorrenteDigito = contaContaCedente[1];
                    }
                }
            }
        }

        /// <summary>
        /// Uses the invoice-key subtype when GerarRegistroNotaFiscalNaRemessa is set. Both types
        /// then get the same fields.
        /// </summary>
        private BancoBradescoCob400Detalhe1Fdic ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BancoBradescoCob400Detalhe1Fdic registroBoleto;
			if (!documento.GerarRegistroNotaFiscalNaRemessa)
            {
                registroBoleto = new BancoBradescoCob400Detalhe1Fdic();
            }
            else
            {
                var registroBoleto444 = new BancoBradescoCob444Detalhe1Fdic();
                registroBoleto444.ChaveNfe = ObterChaveNfeSeNecessario(documento);
                registroBoleto = registroBoleto444;
            }

            registroBoleto.IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento);
            registroBoleto.Aceite = documento.Aceito;
            // "1" when the bank issues the slip, "2" otherwise.
            registroBoleto.EmitenteBoleto = documento.BancoEmiteBoleto ? "1" : "2";
            registroBoleto.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroBoleto.Instrucao1 = documento.CodigoInstrucao1;
            registroBoleto.Instrucao2 = documento.CodigoInstrucao2;

            registroBoleto.SeuNumero = documento.NumeroControle;
            registroBoleto.NossoNumero = ObterNossoNumero(documento);
            registroBoleto.DataEmissao = documento.DataDocumento;
            registroBoleto.DataVencimento = documento.DataVencimento;
            // After trimming, the remaining inner spaces are turned into "/".
            registroBoleto.NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", "/").Trim().Replace(" ", "/");
            registroBoleto.ValorDoTitulo = documento.ValorDocumento;
            registroBoleto.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroBoleto.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroBoleto.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroBoleto.Endereco = ObterEnderecoCompletoSacado(documento);
            registroBoleto.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();

            // Sets the default discount date to the due date only when a positive discount exists.
            // PreencherDesconto1 may replace both values.
            registroBoleto.DataLimiteDesconto = documento.ValorDesconto > Zero ? documento.DataVencimento.ToString("ddMMyy") : "";
            registroBoleto.ValorDesconto = documento.ValorDesconto;
            registroBoleto.Especie = documento.TipoDocumento;
            registroBoleto.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroBoleto.ValorJurosDia = documento.JurosPorDia;
            registroBoleto.ValorAbatimento = documento.ValorAbatimento;
            // These helpers run last on purpose. Discount, interest and protest overwrite
            // DataLimiteDesconto/ValorDesconto, ValorJurosDia and Instrucao1/Instrucao2 set above.
            PreencherDesconto1(registroBoleto, documento);
            PreencherMulta(registroBoleto, documento);
            PreencherJuros(registroBoleto, documento);
            PreencherProtesto(registroBoleto, documento);
            PreencherSacadorAvalista(registroBoleto, documento);
            return registroBoleto;
        }

        /// <summary>
        /// Takes the key of the first invoice and gives an empty string when there is no list or it
        /// is empty.
        /// </summary>
        private static string ObterChaveNfeSeNecessario(DocumentoCobranca documento) =>
			documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";

        /// <summary>
        /// Sends "0" for a new-title action ("01") when the bank issues the slip or generates the
        /// number. For any other action, or when neither flag is set, the document's number is sent
        /// without symbols.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" 
                ? 0.ToString() 
                : documento.NossoNumero.RemovaSimbolos();
        }

        /// <summary>
        /// Uses the first qualifying discount message. The per-day bonus field is filled only when
        /// the account allows a discount per day of early payment and the message's instruction
        /// code equals DescontoValorPorDiaCorrido. The value is formatted with two decimals, then
        /// stripped of symbols.
        /// </summary>
        private void PreencherDesconto1(BancoBradescoCob400Detalhe1Fdic registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            IMensagem mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));
            if (mensagemDesconto == null) return;
            if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && mensagemDesconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
            {
                registroDetalhe1.DescontoBonificadoDia = mensagemDesconto.Valor.ToString("N2").RemovaSimbolos();
            }
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        /// <summary>
        /// A protest message replaces both instruction codes. Instrucao1 becomes "06" and
        /// Instrucao2 the days as two digits, so 5 days gives "05".
        /// </summary>
        private void PreencherProtesto(BancoBradescoCob400Detalhe1Fdic registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto == null) return;
            registroDetalhe1.Instrucao1 = "06";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }
        /// <summary>
        /// The interest message's value replaces the per-day interest taken from JurosPorDia.
        /// </summary>
        private void PreencherJuros(BancoBradescoCob400Detalhe1Fdic registroDetalhe1, DocumentoCobranca documento)
        {
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            IMensagem mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros == null) return;
            registroDetalhe1.ValorJurosDia = mensagemJuros.Valor;
        }

        /// <summary>
        /// Writes nothing when there is no guarantor or no name. Otherwise the field is the
        /// document number left-padded to 15 digits, or 15 zeros when it is empty, followed by the
        /// upper-case name. An 11-digit CPF gets four leading zeros.
        /// </summary>
        private void PreencherSacadorAvalista(BancoBradescoCob400Detalhe1Fdic registroDetalhe1, DocumentoCobranca documento)
        {
            if (documento.SacadorAvalista?.Nome == null) return;
            var sacadorAva =
                $"{(string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim()) ? 0.ToString().PadLeft(15, '0') : documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0'))}{documento.SacadorAvalista?.Nome?.EmMaiusculo()}";
            registroDetalhe1.SacadorAvalistaEComplemento = sacadorAva;
        }

        /// <summary>
        /// Produces "TYPE STREET, NUMBER - COMPLEMENT,DISTRICT" with each part upper-cased and
        /// stripped of accents and symbols. Null parts leave their separators in place, and only
        /// the outer whitespace is trimmed.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompletoSacado = $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                      $"{documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                      $"{documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                      $"{documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}," +
                      $"{documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

            enderecoCompletoSacado = enderecoCompletoSacado.Trim().TrimStart();
            return enderecoCompletoSacado;
        }
        /// <summary>
        /// The percentage is copied as is. The fine code is "0" when the percentage is zero or
        /// negative, and "2" otherwise.
        /// </summary>
        private void PreencherMulta(BancoBradescoCob400Detalhe1Fdic registroDetalhe1, DocumentoCobranca documento)
        {
            var percentualMultaZero = 0.ToString();
            var codigoMulta_AplicarPercentual = "2";
            List<DestinoMensagenEnum> destinoMensagenm = new List<DestinoMensagenEnum>() {DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa};
            IMensagem mensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;
            registroDetalhe1.PercentualMulta = mensagem.Percentual;
            registroDetalhe1.CodigoMulta = mensagem.Percentual <= decimal.Zero ? percentualMultaZero : codigoMulta_AplicarPercentual;
        }

        /// <summary>
        /// Builds "0" + wallet(3) + agency(5) + account(7) + digit. Wallet "9", agency "1234-5",
        /// account "67890" and digit "1" give "00090123400678901". When the document has its own
        /// agency or account, CendenteDifBoleto replaces the file account's values.
        /// </summary>
        private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
        {
            var agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            agencia = agencia.PadLeft(5, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
            var digito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
            if (documento.CendenteDifBoleto)
            {
                agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;
                if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
                {
                    var contaContaCedente = documento.ContaCedente.Split('-');
                    // When the document carries its own account, the file's check digit is
                    // dropped. It is replaced only if the account has a '-' suffix, and this
                    // account is padded to 7 as well.
                    digito = string.Empty;
                    conta = contaContaCedente[0].PadLeft(7, '0');
                    if (contaContaCedente.Length > 1)
                    {
                        digito = contaContaCedente[1];
                    }
                }
            }

            // PadLeft never shortens a value, so a part longer than its width makes the whole
            // identifier longer.
            var idEmp = "0" + carteira + agencia + conta + digito;
            return idEmp;
        }

        private   void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built last, so its sequence number equals the total number of records in the file.
        /// </summary>
        private BancoBradescoCob400TrailerFdic ObterTrailer()
        {
            var registro = new BancoBradescoCob400TrailerFdic
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registro;
        }

        /// <summary>
        /// Built first, so it takes sequence number 1 on a fresh instance. The generation date is
        /// the local current date.
        /// </summary>
        private BancoBradescoCob400HeaderFdic ObterRegistroHeaderArquivo()
        {
            var registroHeaderArquivo = new BancoBradescoCob400HeaderFdic()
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
            return registroHeaderArquivo;
        }

        /// <summary>
        /// Pre-increment, so the first call returns 1 and each later call returns one more.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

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
                default:
                    return "0";
            }
        }        
    }
        
             
}
