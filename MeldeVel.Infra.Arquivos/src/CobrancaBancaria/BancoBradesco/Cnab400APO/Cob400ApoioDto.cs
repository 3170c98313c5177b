/*
 * Builds and reads "Apoio" CNAB 400 billing files with the FileHelpers MultiRecordEngine.
 * RemessaBancoBradescoCob400Apoio puts one header, one detail per billing document and one trailer
 * into a list for the engine to write. A single counter numbers each of those records in the order
 * they are built. RetornoBancoBradescoCob400Apoio picks a record class for each incoming line from
 * its leading characters. It then turns every detail into an OcorrenciaCobranca on
 * ContaCorrenteCobranca, looking up occurrence and reason codes in TabelasDoBancoBradescoCob400.
 * Both classes hook into their base classes through overridden methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400APO.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400APO.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400APO
{
    
    /// <summary>
    /// Writes the outgoing (remessa) file from ContaCorrenteCobranca and its DocumentosCobranca;
    /// LayoutBancario is set in the constructor.
    /// </summary>
    public class RemessaBancoBradescoCob400Apoio : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Running record number shared by header, details and trailer. It starts at 0 and is never
        /// reset, so a second CrieListaDeRegistros call on the same instance would continue
        /// numbering where the first stopped.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        
        public RemessaBancoBradescoCob400Apoio()
        {
            LayoutBancario = new BancoBradescoCob400LayoutApoio();
        }

        /// <summary>
        /// No record selector is passed here, since for writing the engine only needs the record
        /// classes of the objects it receives.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderApoio),
                typeof(BancoBradescoCob400Detalhe1Apoio),
                typeof(BancoBradescoCob400TrailerApoio)
            );
        }

        /// <summary>
        /// The call order fixes the numbering: with 3 documents the header gets 1, the details 2, 3
        /// and 4, and the trailer 5. An empty document list yields only header 1 and trailer 2.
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
            var headerArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // The null-forgiving operators only silence compiler warnings; a null account or
            // document list still throws here.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca!.DocumentosCobranca!)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros!.Add(registroDetalhe1);
            }
        }

        /// <summary>
        /// Maps one document to a detail record. The sequence number is drawn when the initializer
        /// reaches SequencialArquivo, so each document consumes exactly one number.
        /// </summary>
        private BancoBradescoCob400Detalhe1Apoio ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // DataLimiteDesconto gets the due date as ddMMyy only when ValorDesconto is positive,
            // else an empty string. NumeroNotaFiscal is the text before the first underscore of
            // NumeroDocumento, e.g. "123_4" gives "123". A NumeroDocumento without an underscore
            // is used whole.
            BancoBradescoCob400Detalhe1Apoio registroDetalhe1 = new BancoBradescoCob400Detalhe1Apoio
            {
                TipoInscricaoEmpresa = ObterTipoDeInscricao(ContaCorrenteCobranca!.Cedente!.TipoDeInscricao),
                NumeroInscricaoEmpresa = ContaCorrenteCobranca!.Cedente!.CnpjCpf!.RemovaSimbolos(),
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "), 
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado!.TipoDeInscricao),
                InscricaoPagador = documento.Sacado!.CnpjCpf!.RemovaSimbolos(),
                NomePagador = documento.Sacado?.Nome?.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado?.Cep!.RemoverAcentos().RemovaSimbolos(),
                Cidade = documento.Sacado?.Cidade?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado?.Uf?.RemoverAcentos().EmMaiusculo(),
                Bairro = documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroNotaFiscal = documento.NumeroDocumento.Split('_')[0],
                TelefonePagador = documento.Sacado?.Telefone!.RemovaSimbolos()
            };

            // Must run after the initializer, because it may overwrite the discount date and value
            // set there.
            PreencherDescontoPorDiaDeAntecipacao(registroDetalhe1, documento);
            
            return registroDetalhe1;
        }

        /// <summary>
        /// Sends "0" when the bank issues the slip or generates the number and AcaoRemessa is "01".
        /// Otherwise it sends the document's own NossoNumero with symbols removed.
        /// </summary>
        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            return ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) &&
                    ContaCorrenteCobranca.AcaoRemessa == "01"
                ? 0.ToString()
                : documento.NossoNumero!.RemovaSimbolos())!;
        }

        /// <summary>
        /// Acts only when the account's DescontoPorDiaDeAntecipacao flag is on. It also needs a
        /// message whose instruction code equals DescontoValorPorDiaCorrido. The first matching
        /// message supplies the discount date and value, replacing the due-date-based defaults.
        /// </summary>
        private void PreencherDescontoPorDiaDeAntecipacao(BancoBradescoCob400Detalhe1Apoio registroDetalhe1, DocumentoCobranca documento)
        {
            if (!ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao)
                return;

            var mensagemComInstrucao = documento.Mensagens.FirstOrDefault(c => c.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>());

            if (mensagemComInstrucao == null)
                return; 
                
            registroDetalhe1.DataLimiteDesconto = mensagemComInstrucao.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDesconto = mensagemComInstrucao.Valor;
        }
        
        /// <summary>
        /// Joins type, street, number and complement as "TYPE STREET, NUMBER - COMPLEMENT". Each
        /// part is upper-cased and stripped of accents and symbols.
        /// </summary>
        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            string enderecoCompleto = ($"{documento.Sacado!.TipoDeEndereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                                       $"{documento.Sacado!.Endereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                                       $"{documento.Sacado!.NumeroDoEndereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                                       $"{documento.Sacado!.ComplementoDoEndereco!.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}");

            // Trim drops outer spaces; the empty-array TrimStart and the single-argument Concat
            // leave the result unchanged. Example: "RUA", "FLORES", "10" and an empty complement
            // give "RUA FLORES, 10 -".
            enderecoCompleto = string.Concat(enderecoCompleto.Trim().TrimStart(Array.Empty<char>()));
            return enderecoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            BancoBradescoCob400TrailerApoio trailer = ObterTrailer();
            listaDeRegistros.Add(trailer);
        }

        /// <summary>
        /// Takes the next sequence number, so the trailer must be built after every detail to carry
        /// the highest number.
        /// </summary>
        private BancoBradescoCob400TrailerApoio ObterTrailer()
        {
            var trailer = new BancoBradescoCob400TrailerApoio
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };

            return trailer;
        }

        /// <summary>
        /// Fixed literals identify the remessa service. Operacao is the integer value of
        /// EnumTipoDeArquivo.Remessa. As the first record built, the header takes sequence 1.
        /// </summary>
        private BancoBradescoCob400HeaderApoio ObterRegistroHeaderArquivo()
        {
            var header = new BancoBradescoCob400HeaderApoio
            {
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "FACTORCLIENTE",
                TipoDeServico = "01",
                IdentEmpresa = "EJS",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };

            return header;
        }

        /// <summary>
        /// The compound assignment returns the incremented value, so the first call yields 1, not
        /// 0.
        /// </summary>
        private int ObterSequencialRegistroNoArquivo()
        {
            var sequencial = SequencialRegistroArquivo += 1;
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


    /// <summary>
    /// Reads the return (retorno) file into ContaCorrenteCobranca.OcorrenciasCobranca.
    /// </summary>
    public class RetornoBancoBradescoCob400Apoio : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoBradescoCob400Apoio()
        {
            LayoutBancario = new BancoBradescoCob400LayoutApoio();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The selector decides the record class line by line, since all three record kinds
            // share the same line format.
            return new MultiRecordEngine(
                RecordSelector,
                typeof(BancoBradescoCob400HeaderRetornoApoio),
                typeof(BancoBradescoCob400Detalhe1RetornoApoio),
                typeof(BancoBradescoCob400TrailerRetornoApoio)
            );
        }

        /// <summary>
        /// Header and trailer checks run before the detail check. A line matching none of them
        /// raises an Exception quoting the line, which stops the whole read.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out Type type))
                return type;

            if (ValidaDetalhes(recordString, out Type type1))
                return type1;

            throw new Exception("Não foi possível identificar o registro do arquivo para a linha ["+recordString+"]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400HeaderRetornoApoio);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoBradescoCob400TrailerRetornoApoio);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForDetalhe1(recordString))
            {
                type1 = typeof(BancoBradescoCob400Detalhe1RetornoApoio);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// A header starts with "0", then the integer of EnumTipoDeArquivo.Retorno, then "RETORNO".
        /// The three characters at zero-based index 76 must also be "237". Because &amp;&amp;
        /// short-circuits, Substring only runs on lines that already match the prefix. Such a line
        /// still throws if it is shorter than 79 characters.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith($"{"0"}{EnumTipoDeArquivo.Retorno.To<int>()}RETORNO") &&
                   recordString.Substring(76, 3).Equals("237");
        }
        
        /// <summary>
        /// A trailer starts with "9" and the Retorno integer, and has "237" at zero-based index 4
        /// to 6.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith($"{"9"}{EnumTipoDeArquivo.Retorno.To<int>()}") && recordString.Substring(4, 3).Equals("237");
        }

        private static bool SeForDetalhe1(string recordString)
        {
            //Se o registro inicia com 101 ou 102, ele é do tipo Detalhe 1 (Registro Tipo 1 ou Registro de Transação)
            return recordString.StartsWith("101") || recordString.StartsWith("102");
        }

        /// <summary>
        /// Clears previous occurrences first, so reading again on the same account replaces rather
        /// than appends. Only the first header found is used, and only details become occurrences.
        /// </summary>
        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            
            var headerArquivo = listaDeRegistrosDoArquivoDeExtrato
                .Where(c => c.GetType() == typeof(BancoBradescoCob400HeaderRetornoApoio)).Cast<BancoBradescoCob400HeaderRetornoApoio>()
                .FirstOrDefault();

            var registrosDetalhes1 = listaDeRegistrosDoArquivoDeExtrato
                .Where(c => c.GetType() == typeof(BancoBradescoCob400Detalhe1RetornoApoio)).Cast<BancoBradescoCob400Detalhe1RetornoApoio>()
                .ToList();
            if (headerArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerArquivo.DataGeracao;
                // Keeps only the file name, dropping any directory part of the stored path.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerArquivo.Banco;
            }
            
            List<OcorrenciaBancaria> ocorrenciasDoBanco = new TabelasDoBancoBradescoCob400().OcorrenciaBancarias();
            var totalGeral = 0;
                
            var registrosDoDetalhe = registrosDetalhes1.Count;

            foreach (var detalhe1Retorno in registrosDetalhes1)
            {
                totalGeral++;

                // Reports progress every 500 details. With 1200 details the callback fires at 500
                // and 1000; with fewer than 500 it never fires. A null callback is skipped.
                if (totalGeral % 500 == 0)
                    progresso?.Invoke(
                        totalGeral,
                        registrosDoDetalhe,
                        $"Realizando a leitura do arquivo, ocorrências lidas {totalGeral} de {registrosDoDetalhe}");
                
                
                // The rejection-reason field is split into groups of two characters, and each
                // group is treated as one reason code.
                List<string> motivos = detalhe1Retorno.MotivoRejeicao.ListaDeStringsPorGroupDe(2);

                // If the occurrence code is not in the bank table, this is null. Every reason then
                // keeps its raw code with an empty description.
                var ocorrenciaBancaria = ocorrenciasDoBanco
                    .FirstOrDefault(x => x.Codigo == detalhe1Retorno.Ocorrencia);

                var motivosOcorrencia = new List<MotivoOcorrencia>();

                foreach (string motivo in motivos)
                {
                    OcorrenciaBancariaMotivo? ocorrenciaBancariaDeMotivo =
                        ocorrenciaBancaria?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                    
                    // "00" is dropped only when the table has no entry for it; a listed "00" is
                    // kept with its description.
                    if (ocorrenciaBancariaDeMotivo == null && motivo == "00")
                        continue;

                    MotivoOcorrencia motivoOcorrencia = new()
                    {
                        Codigo = ocorrenciaBancariaDeMotivo?.Codigo ?? motivo,
                        Descricao = ocorrenciaBancariaDeMotivo?.Descricao ?? ""
                    };
                    
                    motivosOcorrencia.Add(motivoOcorrencia);
                }
                
                // A credited value with a credit date other than DateTime.MinValue marks the title
                // as paid.
                var dataCredito = detalhe1Retorno.DataCredito.ConverteStringParaData("ddMMyy");  
                var dataOcorrencia = detalhe1Retorno.DataOcorrencia.ConverteDataParaString("dd/MM/yyyy");
                var isBaixado = dataCredito != DateTime.MinValue && detalhe1Retorno.ValorDoCredito > 0;

                // A title with no valid credit date still counts as paid when its table status is
                // Baixado and the credited value is positive. In that case the occurrence date
                // stands in as the credit date.
                if (!isBaixado && ocorrenciaBancaria?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalhe1Retorno.ValorDoCredito > 0)
                {
                    dataCredito = detalhe1Retorno.DataOcorrencia;
                    isBaixado = true;
                }
                
                // NumeroControle drops leading zeros and then outer spaces, e.g. "000123 " becomes
                // "123". Pagamento carries the paid decision made above.
                OcorrenciaCobranca novaOcorrenciaCobranca = new OcorrenciaCobranca()
                {
                    NossoNumero = detalhe1Retorno.NossoNumero,
                    Banco = detalhe1Retorno.Banco,
                    DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                    OcorrenciaCodigo = detalhe1Retorno.Ocorrencia,
                    ValorCredito = detalhe1Retorno.ValorDoCredito,
                    Carteira = detalhe1Retorno.CodigoCarteira,
                    Agencia = detalhe1Retorno.Agencia,
                    ContaBancaria = detalhe1Retorno.ContaCorrente,
                    DataOcorrencia = dataOcorrencia,
                    MotivosOcorrencia = motivosOcorrencia,
                    NumeroControle = detalhe1Retorno.SeuNumero?.TrimStart('0').Trim(),
                    NumeroDocumento = detalhe1Retorno.NumeroDocumento,
                    ValorPago = detalhe1Retorno.ValorDoTitulo,
                    ValorMultaPaga = detalhe1Retorno.ValorMoraMulta,
                    ValorAbatimento = detalhe1Retorno.ValorAbatimento,
                    ValorIof = detalhe1Retorno.ValorIof,
                    ValorTaxaCobranca = detalhe1Retorno.TarifaCobranca,
                    ValorDesconto = detalhe1Retorno.ValorDesconto,
                    ValorOutrosAcrescimos = detalhe1Retorno.ValorOutroCredito,
                    Pagamento = isBaixado,
                };

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(novaOcorrenciaCobranca);
            }    
        }

        /// <summary>
        /// Fills the occurrences and returns the same ContaCorrenteCobranca instance held by the
        /// reader, not a new object.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(
            object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
