/*
 * Builds a CNAB 400 remittance file for cobrança from the documents in ContaCorrenteCobranca.
 * CrieListaDeRegistros puts the records in a fixed order: one header, then for each document a
 * Detalhe1 and, where needed, a Detalhe2, then one trailer. CrieEngineDeGeracaoDoArquivo supplies
 * a FileHelpers MultiRecordEngine that knows those four record types. Every record takes its
 * SequencialArquivo from one shared counter as it is built, so the numbers follow the order of the
 * list. For example, two documents that both carry a Detalhe2 are numbered header 1, 2 and 3 for
 * the first, 4 and 5 for the second, and trailer 6.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using MeldeVel.Infra.Arquivos.Bancos;
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400.Registros;
    using MeldeVel.Infra.Tipos.Extensoes;

    using FileHelpers;

    public class RemessaBancoVoiterCob400 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Last sequence number handed out. It starts at 0 on a new instance, so the first record,
        /// the header, gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoVoiterCob400()
        {
            LayoutBancario = new BancoVoiterCob400Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(typeof(BancoVoiterCob400Header), typeof(BancoVoiterCob400Detalhe1), typeof(BancoVoiterCob400Detalhe2), typeof(BancoVoiterCob400Trailer));

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            // The order of these calls sets the sequence numbers, because each record takes the
            // next number when it is built.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registro = ObterRegistroHeaderArquivo();

            listaDeRegistros.Add(registro);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Detalhe1 is built before Detalhe2, so a document's Detalhe2 always numbers one past
            // its Detalhe1. A Detalhe2 that is skipped takes no number.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);

                var detalhe2 = ObterRegistroDetalhe2(documento);
                if (detalhe2 != null)
                    listaDeRegistros.Add(detalhe2);
            }
        }


        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registro = ObterTrailer();

            listaDeRegistros.Add(registro);
        }


        /// <summary>
        /// The header uses the same convenio code, OutrasInformacoes1, as every Detalhe1. The
        /// company name is upper-cased and stripped of accents and symbols.
        /// </summary>
        private BancoVoiterCob400Header ObterRegistroHeaderArquivo()
        {
            var registro = new BancoVoiterCob400Header
            {
                CodigoConvenio = ContaCorrenteCobranca.OutrasInformacoes1,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                SequencialArquivo = ObterSequencialRegistroNoArquivo()
            };

            return registro;
        }

        /// <summary>
        /// Most fields come straight from the document or the account; names and the city are
        /// upper-cased and stripped of accents and symbols. Two fields depend on other values.
        /// DataLimiteDesconto is the due date as ddMMyy when ValorDesconto is above zero, and null
        /// otherwise. PrazoProtesto is the day count as text when DiasProtesto is above zero, and
        /// empty otherwise. ValorPorDiaAtraso is filled afterwards by PreencherJuros.
        /// </summary>
        private BancoVoiterCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {

            var registro = new BancoVoiterCob400Detalhe1
            {
                InscricaoDaEmpresa = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                CodigoConvenio = ContaCorrenteCobranca.OutrasInformacoes1,
                NossoNumero = ObterNossoNumero(documento),
                CodigoCarteira = ContaCorrenteCobranca.Carteira.Codigo,
                TipoDeCarteira = ContaCorrenteCobranca.OutrasInformacoes2,
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                NumeroControle = documento.NumeroControle,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                Especie = documento.TipoDocumento,
                Aceite = documento.Aceito,
                DataEmissao = documento.DataDocumento,
                CodigoInstrucao1 = documento.CodigoInstrucao1,
                CodigoInstrucao2 = documento.CodigoInstrucao2,
                DataLimiteDesconto = documento.ValorDesconto > decimal.Zero ? documento.DataVencimento.ToString("ddMMyy") : null,
                ValorDesconto = documento.ValorDesconto,
                ValorAbatimento = documento.ValorAbatimento,
                NumeroDocumento = documento.NumeroDocumento.RemoveCharacter("_", ""),
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoPagador = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemovaSimbolos(),
                UfPagador = documento.Sacado.Uf.EmMaiusculo(),
                CidadePagador = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeSacadorAvalista = documento.SacadorAvalista.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                PrazoProtesto = documento.DiasProtesto > decimal.Zero ? documento.DiasProtesto.ToString() : string.Empty,
                SequencialArquivo = ObterSequencialRegistroNoArquivo()
            };

            PreencherJuros(registro, documento);

            return registro;
        }

        /// <summary>
        /// Returns null, so no record is written, when the bank prints the boleto or when the
        /// document has no Multa, Juros or Protesto message meant for the remittance. The first
        /// message of each kind goes to its own slot: Multa to Mensagem1, Juros to Mensagem2 and
        /// Protesto to Mensagem3. Each is upper-cased and stripped of HTML tags, accents and
        /// symbols.
        /// </summary>
        private object ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            if (documento.BancoEmiteBoleto)
                return null;

            var tipoDeMensagens = new List<TipoMensagemEnum>
            {
                TipoMensagemEnum.Multa,
                TipoMensagemEnum.Juros,
                TipoMensagemEnum.Protesto
            };

            var destinoMensagem = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemTodas = documento.Mensagens.Where(x => tipoDeMensagens.Contains(x.TipoEnum) && destinoMensagem.Contains(x.DestinoEnum)).ToList();

            if (!mensagemTodas.Any())
                return null;

            var registro = new BancoVoiterCob400Detalhe2();

            var mensagemMulta = mensagemTodas.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemMulta != null)
                registro.Mensagem1 = mensagemMulta.Descricao.EmMaiusculo().RemoverTagHtml().RemoverAcentos().RemovaSimbolos();

            var mensagemJuros = mensagemTodas.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemJuros != null)
                registro.Mensagem2 = mensagemJuros.Descricao.EmMaiusculo().RemoverTagHtml().RemoverAcentos().RemovaSimbolos();

            var mensagemProtesto = mensagemTodas.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemProtesto != null)
                registro.Mensagem3 = mensagemProtesto.Descricao.EmMaiusculo().RemoverTagHtml().RemoverAcentos().RemovaSimbolos();

            var mensagemOutras = mensagemTodas.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagem.Contains(x.DestinoEnum));
            if (mensagemOutras != null)
                registro.Mensagem4 = mensagemOutras.Descricao.EmMaiusculo().RemoverTagHtml().RemoverAcentos().RemovaSimbolos();

            // The number is taken only after the early returns, so a skipped Detalhe2 leaves no
            // gap in the sequence.
            registro.SequencialArquivo = ObterSequencialRegistroNoArquivo();
            return registro;
        }

        /// <summary>
        /// Joins type, street, number, complement and district with fixed separators, and each
        /// missing part counts as empty. Trim removes only the outer spaces. For example "RUA",
        /// "A", "10", no complement and "CENTRO" give "RUA A 10 -  CENTRO".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var endereco = string.Concat(new[]
            {
                documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()

            }).Trim();

            endereco = endereco.TrimStart();
            return endereco;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return documento.NossoNumero;
        }


        /// <summary>
        /// Copies the Valor of the first Juros message meant for the remittance into
        /// ValorPorDiaAtraso. Without such a message the field keeps its default.
        /// </summary>
        private void PreencherJuros(BancoVoiterCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum>
            {
                DestinoMensagenEnum.BoletoERemessa,
                DestinoMensagenEnum.Remessa
            };

            var mensagemJuros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagemJuros == null)
                return;

            registroDetalhe1.ValorPorDiaAtraso = mensagemJuros.Valor;
        }

       
        /// <summary>
        /// Called last, so the trailer's sequence number equals the total count of records in the
        /// file, itself included. It is written as a string.
        /// </summary>
        private BancoVoiterCob400Trailer ObterTrailer()
        {
            var registroTrailler = new BancoVoiterCob400Trailer
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registroTrailler;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = sequencial;

            return sequencial;
        }

        /// <summary>
        /// Maps the payer's registration type to the file code: CNPJ gives "2", CPF gives "1" and
        /// any other value gives "0".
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
