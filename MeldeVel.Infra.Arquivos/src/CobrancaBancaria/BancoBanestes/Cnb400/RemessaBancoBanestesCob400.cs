/*
 * Builds a Banestes CNAB400 remittance file as a header, one detail record for each document in
 * ContaCorrenteCobranca.DocumentosCobranca, and a trailer, in that order. The record types given
 * to the FileHelpers engine match the three kinds of object added to the list. A counter on the
 * instance numbers the records, and each record builder draws the next value. Because of this, the
 * call order in CrieListaDeRegistros decides the numbering. Each detail starts from document and
 * account data, and then separate steps fill in the guarantor, fine, interest, protest and
 * discount fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes.Cnb400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanestes.Cnb400
{
    public class RemessaBancoBanestesCob400 : BaseGerarArquivoRemessaCobranca
    {
        public RemessaBancoBanestesCob400()
        {
            LayoutBancario = new BancoBanestesCob400Layout();
        }

        /// <summary>
        /// Starts at 0 and is only pre-incremented. With three documents the header gets 1, the
        /// details get 2, 3 and 4, and the trailer gets 5.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            => new MultiRecordEngine(
                typeof(BancoBanestesCob400Header),
                typeof(BancoBanestesCob400Detalhe1),
                typeof(BancoBanestesCob400Trailer));

        protected override System.Collections.IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Header, details, trailer: swapping these calls would change both the record order
            // and the sequence numbers each record receives.
            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();

            listaDeRegistros.Add(registroTrailler);
        }

        /// <summary>
        /// Built after all details, so its sequence number equals the total record count (N
        /// documents give N + 2).
        /// </summary>
        private BancoBanestesCob400Trailer ObterTrailer()
        {
            var trailer = new BancoBanestesCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return trailer;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroTransacao1 = ObterRegistroDetalhe1(documento);

                listaDeRegistros.Add(registroTransacao1);
            }
        }

        private int ObterSequencialRegistroNoArquivo() => ++SequencialRegistroArquivo;

        /// <summary>
        /// Any type other than Cnpj, including an unset value, maps to the CPF code "01".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
            => tipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? TipoDeInscricaoBancoBanestes.Cnpj
                : TipoDeInscricaoBancoBanestes.Cpf;

        /// <summary>
        /// Text fields for the payer are uppercased and have accents and symbols removed, while
        /// CPF/CNPJ and CEP only have symbols removed. The sequence number is drawn inside the
        /// initializer, once per document.
        /// </summary>
        private BancoBanestesCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var detalheTitulo1 = new BancoBanestesCob400Detalhe1
            {
                CodigoDoBanco = "021",
                TipoDeInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                InscricaoEmpresa = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                ContaCorrente = ObterContaCorrente(),
                CodigoCarteira = documento.Carteira,
                DataVencimento = documento.DataVencimento,
                DataEmissao = documento.DataDocumento,
                ValorDoTitulo = documento.ValorDocumento,
                NossoNumero = ObterNossoNumero(documento),
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
				NumeroParcelaCarnet = documento.NumeroDaParcelaDoCarne.ToString(),
                SeuNumero = documento.NumeroControle,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Aceite = documento.Aceito,
                Especie = documento.TipoDocumento,
                TipoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoSacado = ObterEnderecoDoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemovaSimbolos(),
                UfSacado = documento.Sacado.Uf.EmMaiusculo(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                AgenciaCobranca = ObterAgenciaCobradora(documento)
            };

            // Each step writes only its own fields, so the order among them does not affect the
            // result.
            PreencherScadorAvalista(detalheTitulo1, documento);
            PreencherMulta(detalheTitulo1, documento);
            PreencherJuros(detalheTitulo1, documento);
            PreencherProtesto(detalheTitulo1, documento);
            PreencherDescontoPorDiaDeAntecipacao(detalheTitulo1, documento);

            return detalheTitulo1;
        }

		private string ObterAgenciaCobradora(DocumentoCobranca documentoCobranca)
		{
			// Chooses "00000" when the bank issues the boleto and "00501" otherwise.
			return documentoCobranca.BancoEmiteBoleto ? "00000" : "00501";
		}

	    private void PreencherScadorAvalista(BancoBanestesCob400Detalhe1 detalheTitulo1, DocumentoCobranca documento)
	    {
		    // Without a guarantor CPF/CNPJ, the guarantor fields stay at their defaults.
		    if (string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf)) return;

		    detalheTitulo1.TipoInscricaoSacador = ObterTipoDeInscricao(documento.SacadorAvalista.TipoDeInscricao);
		    detalheTitulo1.InscricaoSacador = documento.SacadorAvalista.CnpjCpf.RemovaSimbolos();
	    }

	    /// <summary>
	    /// Split() with no arguments splits on whitespace, so only the first token of the account
	    /// number is kept, followed by the check digit. For example, "12345 6" with digit "7" gives
	    /// "123457". The header and every detail record use this value.
	    /// </summary>
	    private string ObterContaCorrente() => ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split()[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;

	    /// <summary>
	    /// Sends "0" when the bank issues the boleto or generates the nosso número and the
	    /// remittance action is "01". In every other case it sends the document's own number with
	    /// symbols removed.
	    /// </summary>
	    private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01"
                ? decimal.Zero.ToString(CultureInfo.InvariantCulture)
                : documento.NossoNumero.RemovaSimbolos();
        }

		private static string ObterEnderecoDoSacado(DocumentoCobranca documento)
		{
			// Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT"
			// after normalizing each part. Trim only removes whitespace at the ends, so the
			// separators stay.
			return $"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} {documento.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, {documento.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - {documento.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}".Trim();
		}

		/// <summary>
		/// Fills Instrucao1 and Instrucao2 from the protest setting. Protestar and
		/// ProtestarEmDiaUteis give "P6" with the protest days as two digits, so 5 becomes "05".
		/// UtilizarPerfilBeneficiario gives "00"/"00". Any other setting looks for a protest
		/// message aimed at the remittance with GerarMensagem set: if there is none the result is
		/// "P7"/"00", and if one exists it is "P6" with the days.
		/// </summary>
		private void PreencherProtesto(BancoBanestesCob400Detalhe1 detalhe, DocumentoCobranca documento)
        {
            var tiposDestinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            switch (documento.ProtestoNegativacao)
            {
                case TipoProtestoNegativacaoEnum.Protestar:
                case TipoProtestoNegativacaoEnum.ProtestarEmDiaUteis:
                    detalhe.Instrucao1 = "P6";
                    detalhe.Instrucao2 = documento.DiasProtesto.ToString("00");
                    break;
                case TipoProtestoNegativacaoEnum.UtilizarPerfilBeneficiario:
                    detalhe.Instrucao1 = "00";
                    // decimal.Zero formatted with "00" yields "00".
                    detalhe.Instrucao2 = decimal.Zero.ToString("00");
                    break;
                case TipoProtestoNegativacaoEnum.NaoProtestar:
                default:
                    // Only the first matching message counts, and only when its destination is
                    // Remessa or BoletoERemessa.
                    var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
                                                                                   && tiposDestinoMensagem.Contains(x.DestinoEnum)
                                                                                   && x.GerarMensagem);

                    if (mensagemProtesto == null)
                    {
                        detalhe.Instrucao1 = "P7";
                        detalhe.Instrucao2 = decimal.Zero.ToString("00");
                        return;
                    }

                    detalhe.Instrucao1 = "P6";
                    detalhe.Instrucao2 = documento.DiasProtesto.ToString("00");
                    break;
            }
        }

        /// <summary>
        /// Without an interest message aimed at the remittance, CodigoJuros is "9" and ValorJuros
        /// is left untouched. Otherwise a CodigoInstrucao equal to TipoMultaEnum.ValorFixo gives
        /// code "0" with the message's Valor, and any other value gives "1" with its Percentual.
        /// Unlike the protest case, GerarMensagem is not checked.
        /// </summary>
        private void PreencherJuros(BancoBanestesCob400Detalhe1 detalhe, DocumentoCobranca documento)
        {
            var tiposDestinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var jurosMensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros &&
                                                                        tiposDestinoMensagem.Contains(x.DestinoEnum));

            if (jurosMensagem == null)
            {
                detalhe.CodigoJuros = "9";
                return;
            }

            var ehValorFixo = jurosMensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>();

            detalhe.CodigoJuros = ehValorFixo ? "0" : "1";
            detalhe.ValorJuros = ehValorFixo ? jurosMensagem.Valor : jurosMensagem.Percentual;
        }

        /// <summary>
        /// Without a fine message, the fine fields keep their defaults. The chosen amount or
        /// percentage is formatted with "N2" in the current culture and then passed through
        /// RemovaSimbolos before it is stored as text.
        /// </summary>
        private void PreencherMulta(BancoBanestesCob400Detalhe1 detalhe, DocumentoCobranca documento)
        {
            var tiposDestinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multaMensagem = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa &&
                                                                        tiposDestinoMensagem.Contains(x.DestinoEnum));

            if (multaMensagem == null) return;

            var ehValorFixo = multaMensagem.CodigoInstrucao.To<int>() == TipoMultaEnum.ValorFixo.To<int>();

            detalhe.CodigoMulta = ehValorFixo ? "0" : "1";
            detalhe.ValorMulta = ehValorFixo ? multaMensagem.Valor.ToString("N2").RemovaSimbolos() : multaMensagem.Percentual.ToString("N2").RemovaSimbolos();

        }

		/// <summary>
		/// Sets the discount only when a discount message targets the remittance. The limit date is
		/// written as six digits: day, month and two-digit year.
		/// </summary>
		private void PreencherDescontoPorDiaDeAntecipacao(BancoBanestesCob400Detalhe1 detalhe, DocumentoCobranca documento)
		{
			var tiposDestinoMensagem = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
			var mensagemDesconto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Desconto && tiposDestinoMensagem.Contains(x.DestinoEnum));

			if (mensagemDesconto == null) return;

			detalhe.ValorDesconto = mensagemDesconto.Valor;
			detalhe.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
		}

		private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeader);
        }

        /// <summary>
        /// LiteralRemessa is "REMESSA" when the account's wallet code is "1" and "CARNET" for any
        /// other code, such as "3". DataGeracao is the date on which the file is generated. The
        /// header is built first, so it takes sequence number 1.
        /// </summary>
        private BancoBanestesCob400Header ObterRegistroHeaderArquivo()
        {
            var headerArquivo = new BancoBanestesCob400Header
            {
                Banco = "021",
                NomeDoBanco = "BANESTES S.A",
                TipoDeServico = "01",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>().ToString(),
                LiteralRemessa = ContaCorrenteCobranca.Carteira.Codigo == "1" ? "REMESSA" : "CARNET",
                LiteralServico = "COBRANCA",
                ContaCorrente = ObterContaCorrente(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return headerArquivo;
        }
    }
}
