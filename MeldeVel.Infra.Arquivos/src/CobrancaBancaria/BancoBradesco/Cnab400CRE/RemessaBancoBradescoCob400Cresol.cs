/*
 * Builds the records of a CNAB 400 Bradesco/Cresol remittance file for one ContaCorrenteCobranca:
 * the engine is told the three record types, and CrieListaDeRegistros emits one header, one detail
 * per DocumentoCobranca and one trailer, in that order. Every record draws its sequence number
 * from the shared SequencialRegistroArquivo counter, so the build order fixes the numbering: with
 * three documents the header gets 1, the details 2 to 4 and the trailer 5. Details take account
 * and carteira data from the current ContaCorrenteCobranca and title data from each document, then
 * discount and fine fields are adjusted from the document's messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE
{
    public class RemessaBancoBradescoCob400Cresol : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        private const string NomeBanco = "Bradesco";

        /// <summary>
        /// Running record counter, starting at 0 for a new instance and advanced only by
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400Cresol()
        {
            LayoutBancario = new BancoBradescoCob400LayoutCresol();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderCresol),
                typeof(BancoBradescoCob400Detalhe1Cresol),
                typeof(BancoBradescoCob400TrailerCresol));
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The header must be added first and the trailer last, because each call takes the
            // next sequence number and the trailer's number therefore equals the total record
            // count.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(ICollection<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
            }
        }

        private BancoBradescoCob400Detalhe1Cresol ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Agency and account keep only the text before the first hyphen, so "1234-5" becomes
            // "1234". The account digit comes from its own property. The discount limit date is
            // the due date only when a positive discount exists; otherwise it is empty.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Cresol
            {
                CodigoCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                AgenciaEmpresa = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0],
                ContaCorrenteEmpresa = ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0],
                ContaCorrenteEmpresaDigito = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado?.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                EmissaoPapeladoCobranca = documento.BancoEmiteBoleto ? "1" : "2",
                EmitenteBoletoDebitoAutomatico = "N",
                IdentificacaoOcorrencia = ContaCorrenteCobranca.AcaoRemessa
            };

            // These run after the initializer on purpose: a per-day discount message overwrites
            // the discount date and value set above.
            PreencherDescontoPorDiaDeAntecipacao(registroDetalhe1, documento);
            PreencherMultaPercentual(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherMultaPercentual(BancoBradescoCob400Detalhe1Cresol registroDetalhe1, DocumentoCobranca documento)
        {
            // Only fine messages meant for the remittance, alone or together with the boleto, are
            // sent. The first match wins.
            var destinosPermitido = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var mensagemDeMulta = documento.Mensagens.FirstOrDefault(c => c.TipoEnum == TipoMensagemEnum.Multa && destinosPermitido.Contains(c.DestinoEnum));

            if (mensagemDeMulta == null) return;

            registroDetalhe1.CampoDeMulta = "2";
            // The percentage is formatted with two decimals before RemovaSimbolos runs. For
            // example, 2.5 becomes "2.50" under a dot-decimal culture.
            registroDetalhe1.PercentualDeMulta = mensagemDeMulta.Percentual.ToString("N2").RemovaSimbolos();
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For a new entry (action "01"), a title whose number the bank issues or generates is
            // sent with nosso número "0". Every other case sends the document's own number.
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01")
                return Zero.ToString();

            return documento.NossoNumero.RemovaSimbolos();
        }

        private void PreencherDescontoPorDiaDeAntecipacao(BancoBradescoCob400Detalhe1Cresol registroDetalhe1, DocumentoCobranca documento)
        {
            // Only applies when the account uses per-day early-payment discount and the document
            // has a message whose instruction code matches that discount type.
            if (!ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao) return;

            var mensagemDeDesconto = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            if (mensagemDeDesconto == null) return;

            registroDetalhe1.DataLimiteDesconto = mensagemDeDesconto.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemDeDesconto.Valor;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Parts are joined as "TYPE STREET NUMBER, BAIRRO, CITY, UF - COMPLEMENT". An empty
            // part still leaves its separator, so the text may contain ", ," or end in " -" before
            // the trim.
            var cidadeSacado = documento.Sacado?.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var ufSacado = documento.Sacado?.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var bairroSacado = documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            var retorno = ($"{documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                          $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                          $"{documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                          $"{bairroSacado}, {cidadeSacado}, {ufSacado} - " +
                          $"{documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}").Trim();

            retorno = retorno.TrimStart(System.Array.Empty<char>());
            return retorno;
        }

        private void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private BancoBradescoCob400TrailerCresol ObterTrailer()
        {
            // Called after all details, so it records the last sequence number, which is the total
            // record count.
            var trailler = new BancoBradescoCob400TrailerCresol
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };


            return trailler;
        }

        private BancoBradescoCob400HeaderCresol ObterRegistroHeaderArquivo()
        {
            var header = new BancoBradescoCob400HeaderCresol
            {
                NomeDoBanco = NomeBanco,
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                NumeroConvenio = ContaCorrenteCobranca.CodigoConvenio,
                TipoDeServico = "01",
                DataGeracao = DateTime.Now,
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroSequencialRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return header;
        }

        /// <summary>
        /// Increments and returns in one step, so each call yields a new number, starting at 1 for
        /// the first record of a new instance.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = sequencial;
            return sequencial;
        }
        /// <summary>
        /// CNPJ maps to "2", CPF to "1", and any other value to "0".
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
