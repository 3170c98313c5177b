/*
 * Builds a Bradesco CNAB400 remittance file for the Rubi correspondent: one header record, one
 * detail record per collection document, then one trailer. The three record types go to a
 * FileHelpers multi-record engine in that order. All records share one instance counter that
 * starts at zero. Each record takes the next value as its sequence number when it is built, so the
 * order of the Adicione calls fixes the numbering. The detail record maps payer data to upper case
 * without accents or symbols. Discount fields can be replaced by a per-day advance-payment
 * discount message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI
{
    public class RemessaBancoBradescoCob400Rubi : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Name of a custom field on the first document whose value, if present, replaces the
        /// cedente name in the header; both sides are upper-cased, so the match ignores case.
        /// </summary>
        private const string CampoCedenteRemessa = "CedenteRemessa";
        
        /// <summary>
        /// Running record counter; it is only advanced through ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private readonly TabelasDoBancoBradescoCob400Rubi _tabelasBancoRubi = new TabelasDoBancoBradescoCob400Rubi();
        
        public RemessaBancoBradescoCob400Rubi()
        {
            LayoutBancario = new BancoBradescoCob400LayoutRubi();
        }
        
        /// <summary>
        /// The engine must know every record type that CrieListaDeRegistros adds, in header,
        /// detail, trailer order.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new(typeof(BancoBradescoCob400HeaderRubi), typeof(BancoBradescoCob400Detalhe1Rubi), typeof(BancoBradescoCob400TrailerRubi));
        
        /// <summary>
        /// With three documents, the header gets sequence 1, the details 2, 3 and 4, and the
        /// trailer 5.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }
        private void AdicioneHeader(List <object> listaDeRegistros)
        {
            var headerArq = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArq);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);
            }
        }
        
        /// <summary>
        /// Building this record also rewrites documento.TipoDocumento with the bank's species code,
        /// through ObterSiglaEspeciesDeDocumentos.
        /// </summary>
        private BancoBradescoCob400Detalhe1Rubi ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Rubi()
            {
                CodigoEmpresa = documento.CodigoConvenio.RemovaEspacos(),
                NossoNumero = ObterNossoNumero(documento),
                CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
                NumeroTitulo = documento.NumeroDocumento.RemoveCharacter("_"," "),
                DataVencimento = documento.DataVencimento.ConverteDataParaString("ddMMyy"),
                ValorDoTitulo = documento.ValorDocumento,
                Especie = ObterSiglaEspeciesDeDocumentos(documento),
                DataEmissao = documento.DataDocumento.ConverteDataParaString("ddMMyy"),
                ValorDesconto = documento.ValorDesconto,
            };
            
            // The discount deadline defaults to the due date only when there is a positive
            // discount. PreencherDescontoPorDiaDeAntecipacao may later replace it.
            registroDetalhe1.DataLimiteDesconto = documento.ValorDesconto > decimal.Zero 
                ? documento.DataVencimento.ToString("ddMMyy") 
                : "";
            
            registroDetalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao);
            
            registroDetalhe1.ValorAbatimento = documento.ValorAbatimento;
            
            // The null-forgiving operator does no runtime check; a null CnpjCpf still reaches
            // RemovaSimbolos.
            registroDetalhe1.NumInscricaoPagador = documento.Sacado.CnpjCpf!.RemovaSimbolos();
            
            registroDetalhe1.NomePagador = documento.Sacado?.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            
            registroDetalhe1.EnderecoPagador = ObterEnderecoCompletoSacado(documento);
            
            registroDetalhe1.BairroPagador = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            
            registroDetalhe1.CepPagador = documento.Sacado?.Cep.RemoverAcentos().RemovaSimbolos();
            
            registroDetalhe1.CidadePagador = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            
            registroDetalhe1.UfPagador = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo();
            
            // Taken after the earlier fields are set, so each detail's number follows the header's
            // and the previous detail's.
            registroDetalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            
            var registro = registroDetalhe1;
            
            // Runs last so that its discount date and value replace the ones set above.
            PreencherDescontoPorDiaDeAntecipacao(registro, documento);
            
            return registro;
        }

        /// <summary>
        /// When the species is not in the table, FirstOrDefault returns a default pair with a null
        /// Value, so the original TipoDocumento is kept. The result is also written back into the
        /// document.
        /// </summary>
        private string ObterSiglaEspeciesDeDocumentos(DocumentoCobranca documento)
        {
            var dicTabelaEspecies = _tabelasBancoRubi.ObterSiglaEspeciesDeDocumentos();
            return documento.TipoDocumento = dicTabelaEspecies.FirstOrDefault(x => x.Key == documento.TipoDocumento).Value ?? documento.TipoDocumento;
        }
              
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // Sends "0" when action "01" is used and either the bank emits the boleto or the bank
            // generates the number. For example, BancoEmiteBoleto true with action "01" gives "0",
            // while both flags false sends the document's own number without symbols.
            return !(documento is {BancoEmiteBoleto: false, BancoGeraNossoNumero: false}) && ContaCorrenteCobranca.AcaoRemessa == "01" ? 
                // Quando a posição 148 é “4” ou “6”, brancos ou zeros.
                // Se a empresa não faz nosso número, envia zero
                0.ToString() : documento.NossoNumero!.RemovaSimbolos();
        }
        
        private void PreencherDescontoPorDiaDeAntecipacao(BancoBradescoCob400Detalhe1Rubi registroDetalhe1, DocumentoCobranca documento)
        {
            // Takes effect only when the account has per-day advance discount turned on.
            if (!ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao)
                return;
                
            // Uses the first message whose instruction code, as an integer, equals the
            // per-calendar-day discount type; the others are ignored.
            var mensagem = documento.Mensagens
                .FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());
            if(mensagem == null)
                return;
                
            registroDetalhe1.DataLimiteDesconto = mensagem.Data.ConverteDataParaString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagem.Valor;
        }
        
        /// <summary>
        /// Result is "TIPO ENDERECO, NUMERO - COMPLEMENTO". Trim binds only to the complement, and
        /// an empty complement still leaves the trailing " - ".
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            var enderecoCompleto = documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos() 
                                   + " " 
                                   + documento.Sacado?.Endereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos() 
                                   + ", " 
                                   + documento.Sacado?.NumeroDoEndereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos() 
                                   + " - " 
                                   + (documento.Sacado?.ComplementoDoEndereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos() ?? "")
                                   .Trim();
            // Removes the leading space left when TipoDeEndereco is empty.
            return enderecoCompleto.TrimStart();
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailerArq = ObterTrailer();
            listaDeRegistros.Add(trailerArq);
        }
        
        /// <summary>
        /// Called after all details, so its sequence number equals the total count of records in
        /// the file.
        /// </summary>
        private BancoBradescoCob400TrailerRubi ObterTrailer()
        {
            var registroTrailerArq = new BancoBradescoCob400TrailerRubi()
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registroTrailerArq;
        }
        
        /// <summary>
        /// Takes sequence 1 because it is built before any detail.
        /// </summary>
        private BancoBradescoCob400HeaderRubi ObterRegistroHeaderArquivo()
        {
            var registroHeader = new BancoBradescoCob400HeaderRubi()
            {
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                TipoDeServico = "01",
                LiteralServico = "COBRANCA",
                CodigoEmpresa = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos(),
                NomeCedente = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataGravacao = DateTime.Today.ConverteDataParaString("ddMMyy"),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            
            // With no documents, nomeCedente is null and the account cedente name set above stays.
            var primeiroDocumento = ContaCorrenteCobranca.DocumentosCobranca.FirstOrDefault();
            var nomeCedente = primeiroDocumento?.MeusCampos.FirstOrDefault(x => x.Nome.EmMaiusculo() == CampoCedenteRemessa.EmMaiusculo());
            registroHeader.NomeCedente = nomeCedente?.Valor?.ToString() ?? registroHeader.NomeCedente;
            
            return registroHeader;
        }
        
        /// <summary>
        /// Pre-increment, so the first call returns 1.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            return ++SequencialRegistroArquivo;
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
