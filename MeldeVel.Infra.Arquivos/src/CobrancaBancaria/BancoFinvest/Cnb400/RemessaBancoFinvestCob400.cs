/*
 * Builds the Banco Finvest CNAB400 remittance as an ordered list of FileHelpers records for the
 * base class's MultiRecordEngine: one header, then for each collection document a detail 1 record
 * and, in some cases, a detail 2, then a trailer. Every record gets its sequence number when it is
 * created, from one private counter. Build order therefore decides the numbering: header first,
 * details in document order, trailer last. Document numbers are stripped of symbols on the
 * documents themselves during the build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest.Cnb400
{
    public class RemessaBancoFinvestCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Running record count shared by header, details and trailer; only ObterSequecialArquivo
        /// changes it, and a new instance starts at zero.
        /// </summary>
        private int _sequencialRegistroArquivo;

        /// <summary>
        /// Action code "01" is written as the header service type and also decides whether a
        /// document gets a detail 2 record.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";

        public RemessaBancoFinvestCob400()
        {
            LayoutBancario = new BancoFinvestCob400Layout();
        }

        /// <summary>
        /// Every record type the list may hold must be registered here, including the nota fiscal
        /// variant of detail 1.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(typeof(BancoFinvestCob400Header), typeof(BancoFinvestCob400Detalhe1), typeof(BancoFinvestCob444Detalhe1), typeof(BancoFinvestCob400Detalhe2), typeof(BancoFinvestCob400Trailer));

        /// <summary>
        /// Header, details and trailer are added in this order because each takes the next sequence
        /// number when it is built.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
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
        /// The trailer takes the last number, so it equals the total record count. Example: two
        /// documents each with a detail 2 give header 1, details 2 to 5, trailer 6.
        /// </summary>
        private BancoFinvestCob400Trailer ObterTrailer()
        {
            var trailer = new BancoFinvestCob400Trailer
            {
                SequencialArquivo = ObterSequecialArquivo()
            };
            return trailer;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Writes the cleaned number back onto the document, which is then copied into the
                // detail record.
                documento.NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos();

                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                // Detail 2 is skipped unless the account action is "01" and the bank prints the
                // boleto.
                if (ContaCorrenteCobranca.AcaoRemessa != AcaoRemessaEntradaTitulo || !documento.BancoEmiteBoleto) continue;

                var registroDetalhe2 = ObterRegistroDetalhe2(registroDetalhe1);
                // A null result, for carteiras other than "1", adds no record and uses no sequence
                // number.
                if (registroDetalhe2 != null) listaDeRegistros.Add(registroDetalhe2);
            }
        }

        private BancoFinvestCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            BancoFinvestCob400Detalhe1 registroDetalhe1;

            // Documents flagged for nota fiscal data use the 444 variant, which carries the key of
            // the first nota fiscal, or an empty key when none exists.
            if (!documento.GerarRegistroNotaFiscalNaRemessa)
                registroDetalhe1 =
                    new BancoFinvestCob400Detalhe1();
            else
                registroDetalhe1 =
                    new BancoFinvestCob444Detalhe1
                    { ChaveNFE = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? string.Empty };

            registroDetalhe1.BeneficiarioFinalCnpjCpf = documento.Cedente.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.BeneficiarioFinalNome = documento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.IdentificacaoDaEmpresaBeneficiariaNoBanco = ObterIdentificacaoDaEmpresaBeneficiariaNoBanco(documento);
            registroDetalhe1.NumeroControleDoParticipante = documento.NossoNumeroCorrespondente;
            registroDetalhe1.CodigoDoBancoASerDebitadoNaCamaradeCompensacao = "512";
            registroDetalhe1.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            registroDetalhe1.DescontoBonificacaoPorDia = documento.DescontoFinanceiro;
            // "1" when the bank prints the boleto, otherwise "2".
            registroDetalhe1.CondicaoParaEmissaoDaPapeletaDeCobranca = documento.BancoEmiteBoleto ? 1.ToString() : 2.ToString();
            registroDetalhe1.IdentificacaoSeEmiteBoletoparaDebitoAutomatico = "N";
            registroDetalhe1.NumeroDoDocumento = documento.NumeroDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao);
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador =
                documento.Sacado.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.AgenciaDeDebito = documento.ContaCorrenteSacado.NumeroDaAgencia;
            registroDetalhe1.DigitoDaAgenciaDeDebito = documento.ContaCorrenteSacado.DigitoVerificadorDaAgencia;
            registroDetalhe1.ContaCorrente = documento.ContaCorrenteSacado.NumeroDaConta;
            registroDetalhe1.DigitoDaContaCorrente = documento.ContaCorrenteSacado.DigitoVerificadorDaConta;
            registroDetalhe1.EnderecoPagador = ObterEnderecoCompletoSacado(documento);
            registroDetalhe1.CepPagador = documento.Sacado.Cep?.RemovaSimbolos();
            // The number is taken while the fields are filled in, so it follows the header's and
            // any earlier document's records.
            registroDetalhe1.SequencialRegistro = ObterSequecialArquivo();
            registroDetalhe1.EnderecamentoParaAvisoDoDebitoAutomaticoEmContaCorrente = "1";
            registroDetalhe1.IdentificacaoDaOcorrencia = ContaCorrenteCobranca.AcaoRemessa;

            registroDetalhe1.EspecieDeTitulo = documento.TipoDocumento;

            PreencherMulta(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        /// <summary>
        /// Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT", each in
        /// upper case without accents or symbols. Example: RUA, FLORES, 10 and an empty complement
        /// give "RUA FLORES, 10 -" once the trailing space is trimmed.
        /// </summary>
        private string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoSacado = new StringBuilder();
            enderecoSacado.Append(documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos());
            enderecoSacado.Append(" ");
            enderecoSacado.Append(documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos());
            enderecoSacado.Append(", ");
            enderecoSacado.Append(documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos());
            enderecoSacado.Append(" - ");
            enderecoSacado.Append(documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos());
            var enderecoSacadoCompleto = enderecoSacado.ToString().Trim();
            enderecoSacadoCompleto = enderecoSacadoCompleto.TrimStart();
            return enderecoSacadoCompleto;
        }

        private BancoFinvestCob400Detalhe2 ObterRegistroDetalhe2(BancoFinvestCob400Detalhe1 detalhe1)
        {
            // Returns before taking a sequence number, so skipped records leave no gap in the
            // numbering.
            if (ContaCorrenteCobranca.Carteira.Codigo != "1") return null;

            var registroDetalhe2 = new BancoFinvestCob400Detalhe2
            {
                NossoNumero = detalhe1.NossoNumero,
                SequencialArquivo = ObterSequecialArquivo(),
            };

            return registroDetalhe2;
        }

        /// <summary>
        /// Any value other than Cnpj or Cpf yields the "not informed" code.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return TipoInscricaoFinvestCob.Cnpj;
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return TipoInscricaoFinvestCob.Cpf;
            }

            return TipoInscricaoFinvestCob.NaoInformado;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeader = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        /// <summary>
        /// Built first, so it normally takes sequence number 1; the generation date is the current
        /// day.
        /// </summary>
        private BancoFinvestCob400Header ObterRegistroHeaderArquivo()
        {
            var header = new BancoFinvestCob400Header
            {
                CodigoDoBanco = "512",
                NomeDoBanco = "Banco FINVEST".EmMaiusculo(),
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                TipoDeServico = AcaoRemessaEntradaTitulo,
                LiteralServico = "COBRANCA",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                SequencialArquivo = ObterSequecialArquivo(),
                NumeroSequencialDeRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            };

            return header;
        }

        /// <summary>
        /// Uses the first fine message meant for the remittance (alone or together with the
        /// boleto). If none exists, the fine fields keep their defaults. A positive percentage sets
        /// the fine field to "2", and zero or less sets it to "0".
        /// </summary>
        private void PreencherMulta(BancoFinvestCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa == null) return;

            registroDetalhe1.PercentualDeMulta = multa.Percentual;
            registroDetalhe1.CampoDeMulta = multa.Percentual > 0 ? "2" : "0";
        }

        /// <summary>
        /// Agency is stripped of leading zeros, then padded back to four digits; the account has
        /// its leading zeros removed. Digits are appended only when present. Example: agency
        /// "0012", digit "3", account "000456", digit "7" give "0012" + "3" + "456" + "7" =
        /// "001234567", then passed through MaxLength(17).
        /// </summary>
        private string ObterIdentificacaoDaEmpresaBeneficiariaNoBanco(DocumentoCobranca documento)
        {
            var identificacao = new StringBuilder();
            identificacao.Append(documento.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4,'0'));
            
             if(!string.IsNullOrEmpty(documento.ContaCorrenteCedente.DigitoVerificadorDaAgencia))   
                 identificacao.Append(documento.ContaCorrenteCedente.DigitoVerificadorDaAgencia);

             identificacao.Append(documento.ContaCorrenteCedente.NumeroDaConta.TrimStart('0'));

             if (!string.IsNullOrEmpty(documento.ContaCorrenteCedente.DigitoVerificadorDaConta))
                 identificacao.Append(documento.ContaCorrenteCedente.DigitoVerificadorDaConta);

            return identificacao.ToString().MaxLength(17);
        }

        /// <summary>
        /// Pre-increment, so the first call returns "1" and each later call returns one more.
        /// </summary>
        private string ObterSequecialArquivo() => (++_sequencialRegistroArquivo).ToString();
    }
}
