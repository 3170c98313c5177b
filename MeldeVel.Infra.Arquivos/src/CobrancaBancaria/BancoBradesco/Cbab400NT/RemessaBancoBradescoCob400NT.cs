/*
 * Builds the remittance file as an ordered list of records: one header, one detail per document in
 * ContaCorrenteCobranca.DocumentosCobranca, then one trailer. The list is written by a FileHelpers
 * MultiRecordEngine that knows only these three record types. Every record takes its sequence
 * number from the shared SequencialRegistroArquivo counter as it is built. With the counter at
 * zero and two documents, the header gets 1, the details 2 and 3, and the trailer 4. The call
 * order in CrieListaDeRegistros is what fixes this numbering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Layout;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Registros;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT
{
    public class RemessaBancoBradescoCob400NT : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;

        /// <summary>
        /// Incremented only by ObterSequencialRegistroNoArquivo, and nothing in this class resets
        /// it. Numbering starts from whatever value it holds when the list is built.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400NT()
        {
            LayoutBancario = new BancoBradescoCob400LayoutNT();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderNT), typeof(BancoBradescoCob400Detalhe1NT), typeof(BancoBradescoCob400TrailerNT));
        }

        /// <summary>
        /// The order header, details, trailer matters: each step consumes the next sequence number,
        /// so reordering the calls renumbers the records.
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
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
            }
        }
        
        private BancoBradescoCob400Detalhe1NT ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Sacado's type and CnpjCpf are dereferenced without null checks, so a document
            // without a payer fails here even though later fields use null-conditional access.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1NT()
                                {
                                    IdentificacaoTipoInscricao = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                                    NumInscricaoSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                                    ControleEmpresa = documento.NumeroControle,
                                    NossoNumeroComDv = ObterNossoNumero(documento),
                                    DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                                    DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                                    ValorTitulo = ObterValorDocumento(documento),
                                    NomeSacado = documento.Sacado?.Nome?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                                    EnderecoCobranca = ObterEnderecoCompletoSacado(documento),
                                    Cep = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos(),
                                    CidadeCobranca = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    EstadoSacado = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo(),
                                    Bairro = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                    DataLimite = documento.ValorDesconto > 0 ? documento.DataVencimento.ConverteDataParaString("ddMMyy") : string.Empty,
                                    ValorDesconto = documento.ValorDesconto,
                                    EspecieTitulo = documento.TipoDocumento,
                                    SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                                    NumeroTitulo = documento.NumeroDocumento.Split('_')[0],
                                    CodigoEmpresa = documento.CodigoConvenio.RemovaEspacos(),
                                    ValorAbatimento = documento.DescontoFinanceiro
                                };

            // Runs after the initializer, so its date and value override DataLimite and
            // ValorDesconto set above.
            PreencherDescontoPorDiaDeAntecipacao(registroDetalhe1, documento);
            return registroDetalhe1;
        }

        /// <summary>
        /// The face value sent is the document value plus the financial discount, which is also
        /// sent separately as ValorAbatimento. For example, 100.00 plus 5.00 gives a title value of
        /// 105.00 with an abatement of 5.00.
        /// </summary>
        private decimal ObterValorDocumento(DocumentoCobranca documento)
        {
            return documento.ValorDocumento + documento.DescontoFinanceiro;
        }

        /// <summary>
        /// Sends "0" when the bank issues the slip or generates the number and the remittance
        /// action is "01". Otherwise it sends the document's own number with leading whitespace and
        /// symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            var sequencial = (documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01" ? Zero.ToString() :
                                                            documento.NossoNumero.TrimStart().RemovaSimbolos();

            return sequencial;
        }

        /// <summary>
        /// Applies only when the account enables the per-day early payment discount and a document
        /// message carries the DescontoValorPorDiaCorrido instruction code. The first such message
        /// supplies both the limit date and the discount value.
        /// </summary>
        private void PreencherDescontoPorDiaDeAntecipacao(BancoBradescoCob400Detalhe1NT registroDetalhe1, DocumentoCobranca documento)
        {
            if (!ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao)
                return;

            var mensagem = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            if (mensagem == null)
                return;

            registroDetalhe1.DataLimite = mensagem.Data.ConverteDataParaString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }

        /// <summary>
        /// Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT", each
        /// uppercased with accents and symbols removed. For example, "Rua", "das Flores", "10" and
        /// "Casa 2" give "RUA DAS FLORES, 10 - CASA 2".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = ($"{documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                                   $"{documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                                   $", {documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}" +
                                   $" - {documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}").Trim();

            enderecoCompleto = enderecoCompleto.TrimStart();

            return enderecoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailer = ObterTrailer();
            listaDeRegistros.Add(registroTrailer);
        }
        
        private BancoBradescoCob400TrailerNT ObterTrailer()
        {
            var registroTrailler = new BancoBradescoCob400TrailerNT
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return registroTrailler;
        }

        private BancoBradescoCob400HeaderNT ObterRegistroHeaderArquivo()
        {
            // The recording date is the local current date, and the company code and name come
            // from the account rather than from any document.
            var headerArquivo = new BancoBradescoCob400HeaderNT
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                DataGravacao = DateTime.Now.Date,
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                NomeEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            return headerArquivo;
        }

        /// <summary>
        /// Pre-increments, so the first record built gets 1.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = ++SequencialRegistroArquivo;
            return sequencial;
        }

        /// <summary>
        /// Maps Cpf to "1" and Cnpj to "2"; any other value becomes "0".
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            const string tipoInscricaoInvalido = "0";
            const string tipoInscricaoCpf = "1";
            const string tipoInscricaoCnpj = "2";

            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return tipoInscricaoCpf;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return tipoInscricaoCnpj;
                default:
                    return tipoInscricaoInvalido;
            }
        }
    }
}
