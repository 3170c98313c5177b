/*
 * Builds a Santander CNAB 400 collection remittance as a list of record objects that a FileHelpers
 * MultiRecordEngine writes out. The list is always one header, then for each collection document a
 * detail-1 record (or its 1444 variant, which carries an NF-e key) plus an optional Pix detail-8
 * record, then one trailer. Every record takes its sequence number from the private counter
 * `SequencialRegistroArquivo` at the moment it is built, so the build order is the numbering
 * order. The counter is never reset, so a second call on the same instance continues the
 * numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400
{
    public class RemessaBancoSantanderCob400 : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;

        /// <summary>
        /// Used as the header's service type, and compared with the account's remittance action to
        /// decide whether NossoNumero is filled.
        /// </summary>
        private const string AcaoRemessaEntradaTitulo = "01";

        /// <summary>
        /// Starts at 0, so the first record built (the header) gets sequence 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }


        public RemessaBancoSantanderCob400()
        {
            LayoutBancario = new BancoSantanderCob400Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine must know every record type that can appear in the list, including the
            // 1444 variant and the Pix detail.
            var arquivoRemessa = new MultiRecordEngine(
                                                        typeof(BancoSantanderCob400Header),
                                                        typeof(BancoSantanderCob400Detalhe1),
                                                        typeof(BancoSantanderCob400Detalhe8),
                                                        typeof(BancoSantanderCob400Detalhe1444),
                                                        typeof(BancoSantanderCob400Trailer));
            return arquivoRemessa;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // The order matters: the header must take sequence 1, and the trailer counts the
            // records already in the list.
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
            // Detail 1 is built before detail 8, so their sequence numbers follow the file order.
            // With two documents and only the first having Pix, the numbers are header 1, detail1
            // 2, detail8 3, detail1 4, trailer 5.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe8Pix = ObterRegistroDetalhe8Pix(documento);
                if (registroDetalhe8Pix != null)
                    listaDeRegistros.Add(registroDetalhe8Pix);
            }
        }

        private BancoSantanderCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Keeps the part of the agency number before '-' and appends the separate check digit,
            // e.g. "1234-x" with digit "5" gives "12345"; the account is built the same way, and a
            // null account digit adds nothing.
            var agenciaCompleta = $"{ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0]}" +
                                  $"{ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaAgencia}";

            var contaCompleta = $"{ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0]}" +
                                 $"{ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.Trim()}";

            // Account characters past the eighth are also copied into the complement field; e.g. a
            // 9-character account "123456789" puts "9" there with identifier "I".
            const int quantidadeCamposTabela1 = 8;
            var quantidadeTotal = contaCompleta.Length;

            // When the document asks for the NF-e in the remittance, the 1444 variant is created
            // with the first NF-e key; it is handled everywhere below as a Detalhe1.
            var registroDetalhe1 = documento.GerarRegistroNotaFiscalNaRemessa ? new BancoSantanderCob400Detalhe1444() { ChaveNfe = ObterChaveNfeSeNecessario(documento) } : new BancoSantanderCob400Detalhe1();

            // NossoNumero is sent only when the bank neither issues the boleto nor generates the
            // number, or when the action is not entry "01". It is normalized to the part before
            // '-', without leading zeros, left-padded to 8; e.g. "0000000123-4" becomes
            // "00000123", and a null NossoNumero stays null.
            if (!(documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) || AcaoRemessaEntradaTitulo != ContaCorrenteCobranca.AcaoRemessa)
            {
                registroDetalhe1.NossoNumero = documento.NossoNumero?.Split('-')[0].TrimStart('0').PadLeft(8, '0');
            }

            registroDetalhe1.EmpresaTipoInscricao = ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao);
            registroDetalhe1.EmpresaInscricao = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.Banco = ContaCorrenteCobranca.Banco;
            registroDetalhe1.Agencia = agenciaCompleta;
            registroDetalhe1.ContaMovimento = ContaCorrenteCobranca.CodigoConvenio;
            registroDetalhe1.ContaCobranca = contaCompleta;
            registroDetalhe1.Ocorrencia = ContaCorrenteCobranca.AcaoRemessa;
            registroDetalhe1.Aceite = documento.Aceito;
            registroDetalhe1.CodigoDaCarteira = documento.Carteira;
            registroDetalhe1.Instrucao1 = documento.CodigoInstrucao1;
            registroDetalhe1.Instrucao2 = documento.CodigoInstrucao2;
            registroDetalhe1.SeuNumero = documento.NumeroControle;
            registroDetalhe1.DataEmissao = documento.DataDocumento;
            registroDetalhe1.DataVencimento = documento.DataVencimento;
            registroDetalhe1.NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos();
            registroDetalhe1.ValorDoTitulo = documento.ValorDocumento;
            // The "1"/"2"/"0" code from ObterTipoDeInscricao is converted to int for this field.
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            registroDetalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            registroDetalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos()
                .RemovaSimbolos();
            registroDetalhe1.Endereco = ObterEnderecoCompletoDoSacado(documento);
            registroDetalhe1.Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos()
                .RemovaSimbolos();
            registroDetalhe1.Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Estado = documento.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            registroDetalhe1.Especie = documento.TipoDocumento;
            // This consumes the next sequence number, before any Pix detail of the same document.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            registroDetalhe1.ValorDesconto = documento.ValorDesconto;
            // The abatement is put in the second-discount field, but a code-2 discount message
            // overwrites it later.
            registroDetalhe1.ValorDesconto2 = documento.ValorAbatimento;


            // DateTime.MinValue means no limit date, so the field is left unset; a code-1 discount
            // message can still set it later.
            if (documento.DataLimiteDesconto != DateTime.MinValue)
            {
                registroDetalhe1.DataLimiteDesconto = documento.DataLimiteDesconto.ToString("ddMMyy");
            }

            if (quantidadeTotal > quantidadeCamposTabela1)
            {
                var complementoNaTabela2 = contaCompleta.Substring(quantidadeCamposTabela1, quantidadeTotal - quantidadeCamposTabela1);
                registroDetalhe1.Complemento = complementoNaTabela2;

                // "I" se refere ao identificador que deve ser checado no arquivo Cnab 400(cobranca)
                registroDetalhe1.IdentificadorDoComplemento = "I";
            }

            // 06 caso seja o envio e seja protesto
            PreencherInstrucoesDeProtesto(documento, registroDetalhe1);

            PreencherInstrucoesDeBaixa(documento, registroDetalhe1);

            PreencherJurosMultaDescontos2E3Avancado(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherInstrucoesDeProtesto(DocumentoCobranca documento, BancoSantanderCob400Detalhe1 registroDetalhe1)
        {
            const string acaoProtestarAutomaticamente = "06";
            // Zero or negative protest days leave the instruction and days unchanged.
            if (documento.DiasProtesto <= 0)
                return;

            // An instruction already given by the document is kept; "06" is only the default when
            // it is blank.
            registroDetalhe1.Instrucao1 = string.IsNullOrWhiteSpace(documento.CodigoInstrucao1) ? acaoProtestarAutomaticamente : documento.CodigoInstrucao1;
            registroDetalhe1.DiasParaProtesto = documento.DiasProtesto.ToString();
        }

        private void PreencherInstrucoesDeBaixa(DocumentoCobranca documento, BancoSantanderCob400Detalhe1 registroDetalhe1)
        {
            var listaDeCodigosDeInstrucao = new List<string>
            {
                "02",
                "03"
            };

            // Null instruction codes count as empty, so they never match "02" or "03". E.g.
            // DiasParaBaixaDevolucao 30 with CodigoInstrucao2 "02" sets the days field to "30",
            // replacing any protest days.
            if (documento.DiasParaBaixaDevolucao > 0 && (listaDeCodigosDeInstrucao.Contains(documento.CodigoInstrucao1 ?? "") || listaDeCodigosDeInstrucao.Contains(documento.CodigoInstrucao2 ?? "")))
            {
                registroDetalhe1.DiasParaProtesto = documento.DiasParaBaixaDevolucao.ToString();
            }
        }

        private BancoSantanderCob400Detalhe8 ObterRegistroDetalhe8Pix(DocumentoCobranca documento)
        {
            // Without a Pix key no detail 8 is produced and no sequence number is used.
            if (string.IsNullOrEmpty(documento.ChavePix))
                return null;

            var detalhe8 = new BancoSantanderCob400Detalhe8
            {
                TipoDePagamento = ContaCorrenteCobranca.OutrasInformacoes3,
                QuantidadeDePagamentos = documento.NumeroDaParcelaDoCarne,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                TipoChavePix = ObterTipoChavePix(documento),
                ChavePix = documento.ChavePix,
                Txid = documento.TxIdPix,
                TipoValorInformado = "2"// 1 Valor digitado pelo cliente / 2 valor a ser obtido do banco.
            };

            return detalhe8;
        }

        private string ObterTipoChavePix(DocumentoCobranca documento)
        {
            // Maps the document's key type to the file code; for type 3 the length decides, e.g. a
            // 14-character key gives "2" and an 11-character key gives "1". Unlisted types give
            // "0".
            switch (documento.TipoChavePix)
            {
                case 3: return documento.ChavePix.Length > 11 ? "2" : "1";
                case 1: return "3";
                case 2: return "4";
                case 4:
                case 5:
                    return "5";
                default: return "0";
            }
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Takes only the first NF-e; with no list or an empty list the key is "".
            var chaveNfPrincipal = documento.NotasFiscais?.FirstOrDefault();

            return chaveNfPrincipal?.Chave ?? "";
        }

        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            // Null address parts become empty through the null-conditional operators, but the ", "
            // and " - " separators are always inserted; the whole text then goes through symbol
            // and accent removal again.
            var endereco = $"{documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                           $"{documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                           $"{documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                           $"{documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}"
                               .Trim();//garantir que não vai vir Endereco Null
            
            return endereco.RemovaSimbolos().RemoverAcentos();
        }

        private void PreencherJurosMultaDescontos2E3Avancado(BancoSantanderCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Only messages meant for the remittance (alone or together with the boleto) affect
            // the record.
            var listaDeDestinosParaFiltrar = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            // Only the first matching fine message is used; it sets the flag to "4", the fine date
            // as ddMMyy and the percentage.
            var multa = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Multa && listaDeDestinosParaFiltrar.Contains(f.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe1.InformacaoMulta = "4";// 4 Cobrar multa / 0 Nao cobrar
                registroDetalhe1.DataDaMulta = multa.Data.ToString("ddMMyy");
                registroDetalhe1.PercentualMulta = multa.Percentual;
            }

            // Only the first matching interest message is used, and its Valor is sent as the daily
            // interest amount.
            var juros = documento.Mensagens.FirstOrDefault(f => f.TipoEnum == TipoMensagemEnum.Juros && listaDeDestinosParaFiltrar.Contains(f.DestinoEnum));
            if (juros != null)
            {// por hora apenas Juros diario
                //informacao no caso é o valor
                registroDetalhe1.ValorJurosDia = juros.Valor;
            }

            var descontosAvancado = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && listaDeDestinosParaFiltrar.Contains(x.DestinoEnum)).ToList();

            // With no discount messages, the discount fields keep the values taken from the
            // document itself.
            if (descontosAvancado.Count() == 0)
                return;

            // A code-1 discount replaces the limit date and the first discount value set earlier
            // from the document.
            var descontoAteXDias = descontosAvancado.FirstOrDefault(x => x.Codigo == 1);

            if (descontoAteXDias?.Codigo > 0)
            {
                registroDetalhe1.DataLimiteDesconto = descontoAteXDias.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDesconto = descontoAteXDias.Valor;
            }

            // Discounts with code above 1 are ordered by code, and only the code-2 entry is
            // written, replacing the abatement placed in ValorDesconto2.
            var descontosAvancados = descontosAvancado
                .Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && x.Codigo > 1)
                .OrderBy(x => x.Codigo)
                .ToList<IMensagem>();


            if (!descontosAvancados.Any()) return;

            var desconto2 = descontosAvancados.FirstOrDefault(x => x.Codigo == 2);

            if (desconto2?.Codigo > 0)
            {
                registroDetalhe1.DataDesconto2 = desconto2.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDesconto2 = desconto2.Valor;
            }
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer(listaDeRegistros);
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoSantanderCob400Trailer ObterTrailer(List<object> listaDeRegistros)
        {
            // The exact type is compared, so 1444 records are not in the first list and are summed
            // separately; Pix detail-8 records add nothing to the total.
            var registros = listaDeRegistros.Where(x => x.GetType() == typeof(BancoSantanderCob400Detalhe1)).Cast<BancoSantanderCob400Detalhe1>().ToList();
            var registros1444 = listaDeRegistros.Where(x => x.GetType() == typeof(BancoSantanderCob400Detalhe1444)).Cast<BancoSantanderCob400Detalhe1444>().ToList();

            // The trailer itself is included: header, two detail 1 and one detail 8 give 4 + 1 =
            // 5.
            var numeroDeRegistroDoArquivo = listaDeRegistros.Count() + 1;

            var valorTotalDosTitulos = registros.Sum(x => x.ValorDoTitulo) + registros1444.Sum(x => x.ValorDoTitulo);

            var registroTrailler = new BancoSantanderCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
                QuantidadeRegistroArquivo = numeroDeRegistroDoArquivo,
                ValorTotalTitulos = valorTotalDosTitulos
            };
            return registroTrailler;
        }

        private BancoSantanderCob400Header ObterRegistroHeaderArquivo()
        {
            // The bank code and literals are fixed; the generation date is the current day.
            var bancoSantanderHeader = new BancoSantanderCob400Header
            {
                Banco = "033",
                CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = AcaoRemessaEntradaTitulo,
                CodigoDeTransmissao = ContaCorrenteCobranca.OutrasInformacoes1,
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BANCO SANTANDER",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return bancoSantanderHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and each record gets the next number.
            var sequencialNumeroRegistro = ++SequencialRegistroArquivo;
            return sequencialNumeroRegistro;
        }

        /// <summary>
        /// Used for both the company and the payer: CNPJ gives "2", CPF gives "1", anything else
        /// gives "0".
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
