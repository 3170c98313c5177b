/*
 * Turns the collection account's slip documents into the records of a fixed-width remittance file
 * written with a FileHelpers multi-record engine. One override supplies the engine and the other
 * the ordered record list: a header, one detail per document, then a trailer. All three record
 * kinds draw their sequence numbers from one shared counter as they are built. Each detail starts
 * from document and account values. Protest, fine and interest messages aimed at the remittance
 * then overwrite some of its fields, and a document with its own assignor account replaces branch
 * and account. Payer text is uppercased and stripped of accents and symbols before it is stored.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara
{
    /// <summary>
    /// Builds the 400-column remittance file: one header, one detail record per slip, one trailer,
    /// numbered in that order.
    /// </summary>
    public class RemessaBancoItauCob400Guanabara : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Running record counter for the file; each header, detail and trailer takes the next
        /// value, starting at 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        public RemessaBancoItauCob400Guanabara()
        {
            // The layout instance is fixed to this layout's class in the constructor, independent
            // of any account setting.
            LayoutBancario = new BancoItauCob400LayoutGuanabara();
        }
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine gets exactly the three record classes that CrieListaDeRegistros puts in
            // the list, so any new record kind has to be added both here and there.
            return new MultiRecordEngine(typeof(BancoItauCob400HeaderGuanabara), typeof(BancoItauCob400Detalhe1Guanabara), typeof(BancoItauCob400TrailerGuanabara));
        }
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // Order matters: sequence numbers are handed out as records are built, so header gets
            // 1 and the trailer gets the total record count.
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
            // Details follow the order of DocumentosCobranca. An empty list yields a file with
            // only a header and a trailer, numbered 1 and 2 on a fresh instance.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
            }
        }
        private BancoItauCob400Detalhe1Guanabara ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // SequencialArquivo is drawn inside this initializer, so details are numbered
            // consecutively after the header: with two documents they get 2 and 3. Branch and
            // account are copied as stored here, while the header keeps only the part before a
            // hyphen.
            var registroDetalhe1 = new BancoItauCob400Detalhe1Guanabara()
            {
                AgenciaCedente = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia,
                ContaCorrenteCedente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta,
                CodigoInscricaoCedente = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                NumeroInscricaoCedente = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                BancoCobranca = "612",//Configurado pelo Banco
                AgenciaCobranca = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia,

                // Informações Gerais

                Aceite = documento.Aceito,
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                Instrucao1 = documento.CodigoInstrucao1,
                Instrucao2 = documento.CodigoInstrucao2,
                DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                SeuNumero = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,

                CodigoInscricaoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao), // 2 - CNPJ / 1 - CPF
                NumeroInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeSacado = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                LogradouroSacado = ObterEnderecoCompletoDoSacado(documento),
                BairroSacado = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepSacado = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                CidadeSacado = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EstadoSacado = documento.Sacado.Uf.EmMaiusculo(),

                DataDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                EspecieTitulo = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorMora = documento.JurosPorDia,
                ValorAbatimento = documento.ValorAbatimento,
                NumeroCarteira = documento.Carteira,
                ParametroMovimento = ContaCorrenteCobranca.OutrasInformacoes1,
                NossoNumeroCorrespondente = documento.NossoNumero.RemovaSimbolos(),
            };
            // These run after the initializer and override the instruction, fine and interest
            // values set from the document.
            PreeencherProtesto(registroDetalhe1, documento);
            PreencherMulta(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);
            // When the document carries its own assignor account, its branch and account replace
            // the ones from the collection account.
            if (documento.CendenteDifBoleto)
            {
                // The document's branch is cut at the hyphen, but its account only has symbols
                // removed, so the account's check digit stays joined to the number. This matches
                // how the header treats the same override.
                registroDetalhe1.AgenciaCedente = documento.AgenciaCedente.Split('-')[0];
                registroDetalhe1.ContaCorrenteCedente = documento.ContaCedente.RemovaSimbolos();

                registroDetalhe1.AgenciaCobranca = documento.AgenciaCedente.Split('-')[0];
            }

            return registroDetalhe1;
        }
        private void PreeencherProtesto(BancoItauCob400Detalhe1Guanabara registroDetalhe1, DocumentoCobranca documento)
        {
            // Only messages addressed to both slip and remittance, or to the remittance alone, are
            // considered. Slip-only messages never reach the file.
            var destiniosEnumerados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            // Only the first protest message aimed at the remittance is used; any later one is
            // ignored.
            var protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto
            && destiniosEnumerados.Contains(x.DestinoEnum));

            if (protesto == null)
                return;

            // Instruction 1 is set to "09" and instruction 2 to the protest days as two digits,
            // e.g. 5 days gives "05".
            registroDetalhe1.Instrucao1 = "09";
            registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
        }
        private void PreencherMulta(BancoItauCob400Detalhe1Guanabara registroDetalhe1, DocumentoCobranca documento)
        {
            var codigoSemMulta = 0.ToString(CultureInfo.InvariantCulture);
            var codigoMultaValorFixo = "2";
            var codigoMultaValorPercentual = "1";

            var destiniosEnumerados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa
            && destiniosEnumerados.Contains(x.DestinoEnum));

            if (multa == null)
                return;

            // A positive percentage wins over a fixed value; with neither, code "0" and amount 0
            // are written.
            var codigoMulta = multa.Percentual > 0 ? codigoMultaValorFixo : multa.Valor > 0 ? codigoMultaValorPercentual : codigoSemMulta;
            var percencualOuValor = multa.Percentual > 0 ? multa.Percentual : multa.Valor > 0 ? multa.Valor : 0;

            // The same field receives either a percentage or a money amount, depending on which
            // branch was taken. CodigoMulta is the only thing in the record that tells them apart.
            registroDetalhe1.PercentualMuta = percencualOuValor;
            registroDetalhe1.CodigoMulta = codigoMulta;
        }
        private void PreencherJuros(BancoItauCob400Detalhe1Guanabara registroDetalhe1, DocumentoCobranca documento)
        {
            var destiniosEnumerados = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };
            var juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros
            && destiniosEnumerados.Contains(x.DestinoEnum));

            if (juros == null)
                return;

            // The message value replaces the JurosPorDia value set in the initializer, even when
            // the message value is zero.
            registroDetalhe1.ValorMora = juros.Valor;
        }
        private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
        {
            string[] endereco = new string[9];
            // Null parts become empty, so a missing complement still leaves " - " and "-"
            // separators inside the text; only the ends are trimmed.
            endereco[0] = documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[1] = " ";
            endereco[2] = documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[3] = ", ";
            endereco[4] = documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[5] = " - ";
            endereco[6] = documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            endereco[7] = "-";
            endereco[8] = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            // Example: type "RUA", street "FLORES", number "10", no complement and district
            // "CENTRO" give "RUA FLORES, 10 - -CENTRO". The district also goes into BairroSacado.
            return string.Concat(endereco).Trim();
        }
        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }
        private BancoItauCob400TrailerGuanabara ObterTrailer()
        {
            // Built after all details, so the trailer's number equals the record count. Three
            // documents give header 1, details 2 to 4 and trailer 5.
            return new BancoItauCob400TrailerGuanabara()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
        }
        private BancoItauCob400HeaderGuanabara ObterRegistroHeaderArquivo()
        {
            // The company name can come from a custom field on the first document, matched by name
            // ignoring case; otherwise the assignor's registered name is used.
            var campoNomeCedente = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault()?.MeusCampos.FirstOrDefault(x => x.Nome?.EmMaiusculo() == ContaCorrenteCobranca.CampoNomeCedenteRemessa.EmMaiusculo());

            // The custom field is used only when its value's text is non-empty. It is uppercased
            // here and again in the header initializer, which does no harm.
            var nomeCedenteArquivo = string.IsNullOrEmpty(campoNomeCedente?.Valor?.ToString()) ? ContaCorrenteCobranca.Cedente.Nome : campoNomeCedente?.Valor?.ToString().EmMaiusculo();

            // An empty document list falls back to a blank document so the header is still built
            // from the collection account.
            var documentoCobrancaIndividual = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault() ?? new DocumentoCobranca();

            // The header cuts branch and account at the hyphen, then appends the account's check
            // digit from its own property. For account "12345-6" with digit "6", this gives
            // "123456".
            string agenciaCedente = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
            string contaCedente = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0] + ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta;
            // Only the first document can switch the header to its own assignor account. Later
            // documents with a different account change their detail records but not the header.
            if (documentoCobrancaIndividual.CendenteDifBoleto)
            {
                agenciaCedente = documentoCobrancaIndividual.AgenciaCedente.Split('-')[0];
                contaCedente = documentoCobrancaIndividual.ContaCedente.RemovaSimbolos();
            }

            // DataGeracao comes from the machine's current date when the header is built, not from
            // any document date.
            var registroHeaderArquivo = new BancoItauCob400HeaderGuanabara()
            {
                CodigoBanco = "612",
                CodigoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Agencia = agenciaCedente,
                ContaCliente = contaCedente,
                DataGeracao = DateTime.Today.ToString("ddMMyy"),
                NomeDaEmpresa = nomeCedenteArquivo.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "GUANABARA",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return registroHeaderArquivo;
        }
        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call on a fresh instance returns 1, starting from the
            // property's default of 0.
            return ++SequencialRegistroArquivo;
        }
        /// <summary>
        /// Registration type codes: 2 for CNPJ, 1 for CPF, 0 for any other value.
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
