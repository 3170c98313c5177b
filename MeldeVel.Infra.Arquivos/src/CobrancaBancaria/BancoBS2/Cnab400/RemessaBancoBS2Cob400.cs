/*
 * Builds a BS2 CNAB 400 remittance for one collection account. CrieListaDeRegistros emits a
 * header, then for each DocumentoCobranca a type-1 detail plus an optional type-2 detail, then a
 * trailer, and the FileHelpers MultiRecordEngine writes them in that list order. Payer and title
 * data come from each document, while wallet, service, contract and emission fields come from the
 * shared ContaCorrenteCobranca. Discount, fine, interest and protest data come from the first
 * message of the matching kind that is addressed to the remittance. Two instance counters number
 * the records as they are built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2.Cnab400
{
    public class RemessaBancoBS2Cob400: BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        private const string NomeBS2 = "BS2";
        private const string CodDuplicataDeServico = "06";
        private const int CodNFSe = 46;
        private const string CarteiraVinculada = "41";
        /// <summary>
        /// File-wide counter shared by the header, both detail kinds and the trailer. Nothing here
        /// resets it, so a second CrieListaDeRegistros on the same instance continues from the last
        /// number.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        /// <summary>
        /// Only the header draws from this counter, so the header's SequencialRegistro is 1 on the
        /// first build.
        /// </summary>
        private int TotalRegistroLote { get; set; }

        public RemessaBancoBS2Cob400()
        {
            LayoutBancario = new BancoBS2Cob400Layout();
        }

        /// <summary>
        /// Every record class placed in the list must be registered here so the engine can write
        /// it.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
            typeof(BancoBS2Cob400Trailer),
            typeof(BancoBS2Cob400Detalhe1),
            typeof(BancoBS2Cob400Detalhe2),
            typeof(BancoBS2Cob400Header));

        /// <summary>
        /// Sequence numbers are drawn while each record is built, so this order fixes the
        /// numbering. For example, with two documents where only the first has an email, the
        /// records are numbered header 1, detail1 2, detail2 3, detail1 4, trailer 5.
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
            BancoBS2Cob400Trailer trailler = this.ObterTrailer();

            listaDeRegistros.Add(trailler);
        }

        /// <summary>
        /// Called last, so the trailer's SequencialArquivo equals the total number of records in
        /// the file.
        /// </summary>
        private BancoBS2Cob400Trailer ObterTrailer() => new BancoBS2Cob400Trailer
        {
            SequencialArquivo = this.ObterSequencialRegistroNoArquivo()
        };

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                // Detail 1 is built before detail 2 so that it takes the lower sequence number.
                BancoBS2Cob400Detalhe1 registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
                BancoBS2Cob400Detalhe2 registroDetalhe2 = ObterRegistroDetalhe2(documento);

                // A null detail 2 took no sequence number, so the numbering has no gaps.
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);

            }
        }

        private BancoBS2Cob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Returns before drawing a sequence number. An email made only of spaces counts as
            // absent for this check, but a non-blank email is written untrimmed.
            if (string.IsNullOrEmpty(documento.Sacado.EnderecoDeEmail?.Trim()) && !documento.NotasFiscais.Any())
                return null;

            var detalhe2 = new BancoBS2Cob400Detalhe2
            {
                SequencialRegistro = ObterSequencialRegistroNoArquivo(),
                EmailSacado = documento.Sacado.EnderecoDeEmail,
            };

            // The wallet checked here is the document's own, not the account wallet that Detalhe1
            // writes. The key is written either for wallet 41 or when the document asks for
            // invoice data and its invoice model is not the service invoice (46).
            if (documento.Carteira == CarteiraVinculada ||
                (documento.GerarRegistroNotaFiscalNaRemessa &&
                 documento.ModeloDaNota != CodNFSe))
            {
                // With no invoice attached, an empty key is written.
                detalhe2.ChaveNfe = documento.NotasFiscais.FirstOrDefault()?.Chave ??
                                    "";
            }
            return detalhe2;
        }

        private BancoBS2Cob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
             // When the bank issues the boleto, NossoNumero is sent as "0". The leading-zero trim
             // turns a species code such as "06" into "6". The ValorMora set here is replaced
             // later by PreencherJuros.
             var detalhe1 = new BancoBS2Cob400Detalhe1
            {
                Aceite = documento.Aceito,
                CepSacado = documento.Sacado.Cep?.RemoverAcentos().RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                BairroSacado = documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorAbatimento = documento.ValorAbatimento,
                SeuNumero = documento.NumeroControle,
                NossoNumero = documento.BancoEmiteBoleto ? 0.ToString() : documento.NossoNumero?.RemovaSimbolos(),
                NomeSacado = documento.Sacado.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorTitulo = documento.ValorDocumento,
                EstadoSacado = documento.Sacado.Uf?.RemoverAcentos().EmMaiusculo(),
                ValorMora = documento.ValorMoraMulta,
                TipoDocumentoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
                EnderecoSacado = documento.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo(),
                DocumentoSacado = documento.Sacado.CnpjCpf?.RemovaSimbolos().Trim(),
                CodigoCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                CodigoServico = ContaCorrenteCobranca.AcaoRemessa,
                NumeroContrato = ContaCorrenteCobranca.OutrasInformacoes1,
                TipoEmissao = ContaCorrenteCobranca.OutrasInformacoes3,
                EspecieDocumento = documento.TipoDocumento.TrimStart(Convert.ToChar("0"))
            };
             // Service invoices always use the service-duplicate species, which becomes "6" after
             // the trim, whatever the document's own type is.
             if (documento.ModeloDaNota == CodNFSe)
             {
                 detalhe1.EspecieDocumento = CodDuplicataDeServico.TrimStart(Convert.ToChar("0"));
             }
             // These run after the initializer and override its fields. PreencherJuros in
             // particular replaces ValorMora with the interest-message value or zero.
             PreencherDescontos(detalhe1, documento);
            PreencherMulta(detalhe1, documento);
            PreencherJuros(detalhe1, documento);
            PreencherSacadorAvalista(detalhe1, documento);
            PreecherDiasProtesto(detalhe1, documento);
            return detalhe1;
        }

        private void PreecherDiasProtesto(BancoBS2Cob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDesejados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa,
            };
            // Only the first protest message sent to the remittance is used. If there is none,
            // PrazoProtesto stays as the record class sets it. The "00" format pads a day count
            // such as 5 to "05".
            var mensagemProtesto = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Protesto && tiposDesejados.Contains(x.DestinoEnum));
            if (mensagemProtesto == null)
                return;

            registroDetalhe1.PrazoProtesto = mensagemProtesto.DiasAplicar.ToString("00");
        }

        private void PreencherSacadorAvalista(BancoBS2Cob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // No guarantor is written unless the guarantor exists and has a non-empty CnpjCpf.
            if (string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf))
                return;

            registroDetalhe1.DocumentoSacador = documento.SacadorAvalista?.CnpjCpf.RemovaSimbolos();
            // A missing inscription type becomes enum value 0, which then goes through the same
            // switch as any other value.
            registroDetalhe1.TipoDocumentoSacador = ObterTipoDeInscricao(((EnumTipoDeInscricaoGenerico?)documento.SacadorAvalista?.TipoDeInscricao) ??
                                                                         0).To<int>();
        }

        /// <summary>
        /// Converts the generic inscription enum to BS2's string codes. Anything other than CNPJ or
        /// CPF becomes "0", and callers turn the result into an int.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoInscricao)
        {
            switch (tipoInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return TipoInscricaoBancoBS2.Cnpj;
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return TipoInscricaoBancoBS2.Cpf;
                default:
                    return TipoInscricaoBancoBS2.NaoInformado;
            }
        }

        private int ObterSequencialRegistroDoLote()
        {
            int valor = TotalRegistroLote + 1;
            TotalRegistroLote = valor;
            return valor;
        }

        private void PreencherDescontos(BancoBS2Cob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Desconto,
            };

            var tiposDesejados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa,
            };
            // Takes the first discount message whose destination includes the remittance. Messages
            // meant only for the boleto are ignored.
            var desconto = documento.Mensagens.FirstOrDefault(x =>
                tiposDeMensagens.Contains(x.TipoEnum) && tiposDesejados.Contains(x.DestinoEnum));
            if (desconto == null)
                return;

            // The limit date is written as eight digits in day, month, year order.
            registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyyyy");
            registroDetalhe1.ValorDesconto = desconto.Valor;
        }
        private void PreencherMulta(BancoBS2Cob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            const int SemMulta = 0;
            const int PercentualMulta = 2;
            // Reset to zero first, so a document without a fine message is sent without a fine. A
            // matching message switches the type to 2 and copies its percentage.
            registroDetalhe1.TipoMulta = SemMulta;
            var tiposDesejados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa,
            };
            var multa = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Multa && tiposDesejados.Contains(x.DestinoEnum));

            if (multa == null)
                return;

            registroDetalhe1.TipoMulta = PercentualMulta;
            registroDetalhe1.ValorMultaPercentual = multa.Percentual;
        }
        private void PreencherJuros(BancoBS2Cob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            const int SemMora = 0;

            // TipoMora is always zero here. Only the amount varies, taking the first matching
            // interest message's Valor or zero when there is none.
            registroDetalhe1.TipoMora = SemMora;
            var tiposDesejados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa,
            };
            var juross = documento.Mensagens.FirstOrDefault(x =>
                x.TipoEnum == TipoMensagemEnum.Juros && tiposDesejados.Contains(x.DestinoEnum));
            registroDetalhe1.ValorMora = juross?.Valor ?? Zero;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            BancoBS2Cob400Header registroHeader = this.ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeader);
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            int valor = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = valor;
            return valor;
        }

        /// <summary>
        /// Account and agency data come from the assignor account. Conta is built from the account
        /// number and its check digit. The header is built first, so it takes file sequence 1.
        /// </summary>
        private BancoBS2Cob400Header ObterRegistroHeaderArquivo() => new BancoBS2Cob400Header
        {
            NomeBanco = RemessaBancoBS2Cob400.NomeBS2,
            CodigoBanco = "218",
            VersaoLayout = "006",
            DataGeracao = DateTime.Today,
            CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            NomeCliente = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo()
                .RemoverAcentos().RemovaSimbolos(),
            Agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.RemovaSimbolos(),
            Conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta +
                    ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
            SequencialRegistro = ObterSequencialRegistroDoLote(),
            CodigoServico = "01",
            SequencialArquivo = ObterSequencialRegistroNoArquivo(),
            ParametroMovimento = ContaCorrenteCobranca.OutrasInformacoes2
        };
    }
}
