/*
 * Builds the record list for a CNAB 400 collection remittance file for Banco Votorantim, by
 * overriding the base class's engine and record-list hooks. CrieListaDeRegistros adds one header,
 * then for each billing document of the account a detail-1 record and an optional detail-2 fine
 * record, then one trailer. The engine from CrieEngineDeGeracaoDoArquivo knows exactly these four
 * record types. Every record built takes the next value from the shared SequencialRegistroArquivo
 * counter, so the numbering follows the order in which the records are built.
 */
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVotorantim.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVotorantim.Cnab400
{
    public class RemessaBancoVotorantimCob400
        : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Detail-2 fine records are only produced for these two remittance actions. "01" is also
        /// the header's service type and, together with bank-generated numbers, makes the "nosso
        /// número" zero.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";
        private const string AcaoRemessaPreImpressa = "48";
        /// <summary>
        /// Starts at 0 and is only changed by ObterSequencialRegistroNoArquivo, so the first record
        /// built gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoVotorantimCob400()
        {
            LayoutBancario = new BancoVotorantimCob400Layout();
        }

        /// <summary>
        /// Every object in the list from CrieListaDeRegistros must be one of these four types for
        /// the engine to write it.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            => new FileHelpers.MultiRecordEngine(typeof(BancoVotorantimCob400Header),
                                                 typeof(BancoVotorantimCob400Detalhe1),
                                                 typeof(BancoVotorantimCob400Detalhe2),
                                                 typeof(BancoVotorantimCob400Trailer));

        /// <summary>
        /// The build order fixes the sequence numbers. For example, with two documents where only
        /// the first has a fine, the header is 1, detail-1 is 2, detail-2 is 3, the second detail-1
        /// is 4 and the trailer is 5.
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
            BancoVotorantimCob400Header registroHeader = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registroHeader);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Detail-1 is built and added before detail-2 is built, so a document's fine
                // record is numbered right after its detail-1.
                BancoVotorantimCob400Detalhe1 registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                BancoVotorantimCob400Detalhe2 registroDetalhe2 = ObterRegistroDetalhe2(documento);

                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);
            }
        }

        /// <summary>
        /// Both early returns come before the counter is read, so a document without a fine record
        /// uses up no sequence number.
        /// </summary>
        private BancoVotorantimCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo &&
                ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaPreImpressa)
                return null;

            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first matching message is used, and any further fine messages are ignored.
            var multa = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum));

            if (multa == null)
                return null;

            var registroDetalhe2 = new BancoVotorantimCob400Detalhe2
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                CodigoMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? "2" : "4",
                DataMulta = multa.Data.ToString("ddMMyyyy"),
                PercentualMulta = multa.CodigoInstrucao.To<int>() == TipoMultaEnum.Percentual.To<int>() ? multa.Percentual : multa.Valor,
            };

            return registroDetalhe2;
        }

        private BancoVotorantimCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The fill methods called below overwrite some of these values. The discount date and
            // value may be replaced by a discount message, and Instrucao1 is always replaced by
            // PreencherProtesto.
            var registroDetalhe1 = new BancoVotorantimCob400Detalhe1
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                NumeroInscricaoEmpresa = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                Convenio = documento.CodigoConvenio.RemovaSimbolos(),
                Aceite = documento.Aceito,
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
                Bairro = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado.Uf?.RemoverAcentos().EmMaiusculo(),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,
                NumeroDaCarteira = documento.Carteira
            };

            // TrimStart('0') makes a null, empty or all-zero value count as absent. For example,
            // "000" is skipped, while "0012" is stored with its leading zeros.
            if (!string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes1?.TrimStart('0')))
            {
                registroDetalhe1.NumeroContratoExterno = ContaCorrenteCobranca.OutrasInformacoes1.Trim().RemovaSimbolos();
            }

            PreencherAgenciaEBancoDeCobranca(registroDetalhe1, documento);

            PreencherDesconto1(registroDetalhe1, documento);

            PreencherJuros(registroDetalhe1, documento);

            PreencherProtesto(registroDetalhe1, documento);

            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherAgenciaEBancoDeCobranca(BancoVotorantimCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            registroDetalhe1.BancoCobranca = documento.NumeroBanco;
            registroDetalhe1.AgenciaCobradora = documento.ContaCorrenteCedente.NumeroDaAgencia.RemovaSimbolos();

			// When the flag is set, the agency comes from the document instead of the assignor's
			// account.
			if (!documento.CendenteDifBoleto) return;

			registroDetalhe1.AgenciaCobradora = documento.AgenciaCedente.RemovaSimbolos();
		}

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // When the bank issues the slip or generates the number, and the action is entry
            // ("01"), "0" is sent. Otherwise the document's own number is sent without symbols.
            bool bancoGeraNossoNumero = documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero;

            if (bancoGeraNossoNumero && ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo)
                return 0.ToString();

            return documento.NossoNumero.RemovaSimbolos();
        }
        
        private void PreencherDesconto1(BancoVotorantimCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagemDesconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(m.DestinoEnum));

            if (mensagemDesconto == null) return;

            // A discount message replaces the due-date discount set in the initializer, even when
            // ValorDesconto was 0.
            registroDetalhe1.DataLimiteDesconto = mensagemDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDesconto.Valor;
        }

        private void PreencherProtesto(BancoVotorantimCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));

            // Without a protest message, instruction "84" is sent with days "00". With one, "81"
            // is sent with DiasAplicar padded to at least two digits: 5 gives "05" and 120 gives
            // "120".
            if (mensagemProtesto == null)
            {
                registroDetalhe1.Instrucao1 = "84";
                registroDetalhe1.DiasParaProtesto = 0.ToString("00");
                return;
            }

            registroDetalhe1.Instrucao1 = "81";
            registroDetalhe1.DiasParaProtesto = mensagemProtesto.DiasAplicar.ToString("00");
        }

        private void PreencherJuros(BancoVotorantimCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));

            // The interest date is always set to the due date, even when no interest message
            // exists.
            registroDetalhe1.DataJuros = documento.DataVencimento.ToString("ddMMyy");

            if (mensagemJuros == null)
                return;

            // The fixed value is used only for ValorPorDia when JurosEmPercentul is false, and
            // every other case sends the percentage. The code is "2" for TaxaMensal, "1" for
            // ValorPorDia with JurosEmPercentul true, and "4" otherwise. So ValorPorDia without
            // the percent flag gives "4" with the value.
            decimal valorOuPercentual =
                                (mensagemJuros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() && documento.JurosEmPercentul == false) ? mensagemJuros.Valor
                                : mensagemJuros.Percentual;

            registroDetalhe1.CodigoMoraDiaria =
                                mensagemJuros.CodigoInstrucao == TipoJurosPorAtrasoEnum.TaxaMensal.To<int>().ToString() ? "2" :
                                (mensagemJuros.CodigoInstrucao == TipoJurosPorAtrasoEnum.ValorPorDia.To<int>().ToString() && documento.JurosEmPercentul) ? "1" : "4";

            registroDetalhe1.ValorOuPercentualJurosDia = valorOuPercentual;
        }

        private void PreencherSacadorAvalista(BancoVotorantimCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Nothing is filled when there is no guarantor or the guarantor has no name.
            if (documento.SacadorAvalista?.Nome == null)
                return;

            // The CPF/CNPJ digits are put directly in front of the upper-case name, with no
            // separator. For example, "123.456" and "Loja" give "123456LOJA" before the final
            // clean-up.
            var sacadorAvalista = ((string.IsNullOrEmpty(documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim())) ? ""
                                                                                                                : $"{ documento.SacadorAvalista.CnpjCpf?.RemovaSimbolos()?.Trim() }")
                                                                                                                + $"{documento.SacadorAvalista?.Nome?.EmMaiusculo()}";

            registroDetalhe1.NomeSacadorAvalista = sacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // string.Concat treats null parts as empty, but the separators stay. Only a street
            // "RUA X" gives " RUA X,  - ", which the Trim below turns into "RUA X,  -".
            var enderecoCompleto = string.Concat(
                 documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                 " ",
                 documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                 ", ",
                 documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                 " - ",
                 documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            );

            return enderecoCompleto.Trim().TrimStart();
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoVotorantimCob400Trailer trailer = ObterTrailer();

            listaDeRegistros.Add(trailer);
        }

        private BancoVotorantimCob400Trailer ObterTrailer()
        {
            // The trailer is built last, so its sequence number equals the total number of records
            // in the list.
            var registrotrailer = new BancoVotorantimCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registrotrailer;
        }

        /// <summary>
        /// The header is built first and takes sequence number 1. DataGeracao is the local current
        /// date.
        /// </summary>
        private BancoVotorantimCob400Header ObterRegistroHeaderArquivo()
            => new BancoVotorantimCob400Header
            {
                Banco = "655",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>().ToString(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = AcaoRemessaEntradaTitulo,
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO VOTORANTIM S/A",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

        /// <summary>
        /// Pre-increments the shared counter and returns the new value, so each call gives a
        /// distinct, increasing number: 1, 2, 3 and so on.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            int sequancialAtualizar = SequencialRegistroArquivo + 1;

            SequencialRegistroArquivo = sequancialAtualizar;

            return sequancialAtualizar;
        }

        /// <summary>
        /// Cnpj gives "2", Cpf gives "1", and any other value falls through to "0".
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
