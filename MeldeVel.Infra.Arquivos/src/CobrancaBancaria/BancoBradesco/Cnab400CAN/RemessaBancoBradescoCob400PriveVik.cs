/*
 * Builds a fixed-length CNAB 400 remittance file as a flat list of records: one header, one detail
 * per document in ContaCorrenteCobranca.DocumentosCobranca, then one trailer. The file engine is
 * set up with the header, both detail variants and the trailer types, so either detail type can
 * appear in the list. Each record gets its position from one shared counter. The records must be
 * created in file order for that numbering to come out right.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN.Regsitros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN
{
    public class RemessaBancoBradescoCob400PriveVik : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Shared record counter, starting at 0 and never reset, so a second generation on the same
        /// instance continues numbering where the first stopped.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoBradescoCob400PriveVik()
        {
            LayoutBancario = new BancoBradescoCob400LayoutPriveVik();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(typeof(BancoBradescoCob400HeaderPriveVik),
                typeof(BancoBradescoCob400Detalhe1PriveVik), typeof(BancoBradescoCob400Detalhe1444PriveVik),
                typeof(BancoBradescoCob400TrailerPriveVik));
        }

        /// <summary>
        /// The order matters because each step draws numbers from the shared counter: with 3
        /// documents the header gets 1, the details get 2 to 4 and the trailer gets 5.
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
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);
            }
        }
        
        private BancoBradescoCob400Detalhe1PriveVik ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Documents flagged GerarRegistroNotaFiscalNaRemessa get the subtype carrying
            // ChaveNfe. The rest of the method fills both variants the same way through the base
            // type.
            var detalhe1 = documento.GerarRegistroNotaFiscalNaRemessa
                ? new BancoBradescoCob400Detalhe1444PriveVik()
                {
                    ChaveNfe = ObterChaveNfeSeNecessario(documento)
                } as BancoBradescoCob400Detalhe1PriveVik
                : new BancoBradescoCob400Detalhe1PriveVik();

            detalhe1.Aceite = documento.Aceito;
            detalhe1.EmailSacado = documento.Sacado.EnderecoDeEmail.RemoverAcentos().EmMaiusculo();
            detalhe1.CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa;
            detalhe1.NossoNumero = ObterNossoNumero(documento);
            detalhe1.DataEmissao = documento.DataDocumento;
            detalhe1.DataVencimento = documento.DataVencimento;
            detalhe1.NumeroDoDocumento = documento.NumeroDocumento.To<string>().RemoveCharacter("_", " ");
            detalhe1.ValorDoTitulo = documento.ValorDocumento;
            // The enum is mapped to "2", "1" or "0" and then converted to int for the record.
            detalhe1.TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>();
            detalhe1.InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos();
            detalhe1.NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            detalhe1.Bairro = documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            detalhe1.Cidade = documento.Sacado?.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            detalhe1.Uf = documento.Sacado?.Uf?.EmMaiusculo();
            detalhe1.Endereco = ObterEnderecoCompletoSacado(documento);
            detalhe1.Telefone = documento.Sacado?.Telefone?.SomenteNumeros();
            detalhe1.Cep = documento.Sacado?.Cep?.RemoverAcentos().RemovaSimbolos();
            detalhe1.Especie = documento.TipoDocumento;
            // The counter is incremented here, so details are numbered in the order of
            // DocumentosCobranca.
            detalhe1.SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString();
            return detalhe1;
        }

        private string ObterChaveNfeSeNecessario(DocumentoCobranca documento)
        {
            // Only the first note's key is used. With no notes, or a null list, the field is empty
            // and is then padded with '0' to 44 characters.
            return documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "";
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // For a remittance action of "01", a document whose number comes from the bank is sent
            // with "0". In every other case the document's own NossoNumero is sent with its
            // symbols removed.
            if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) &&
                this.ContaCorrenteCobranca.AcaoRemessa == "01")
                return Zero.ToString();
            return documento.NossoNumero.RemovaSimbolos();
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // The parts are joined with fixed separators, so empty parts leave their separators
            // behind. For example, "RUA", "A", "10" and an empty complement give "RUA A, 10 - ",
            // which trims to "RUA A, 10 -".
            var sb = new[]
            {
                documento.Sacado?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " ",
                documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ", ",
                documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                " - ",
                documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };
            var result = string.Concat(sb).Trim();
            result = result.TrimStart();
            return result;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = ObterTrailer();
            listaDeRegistros.Add(trailler);
        }


        /// <summary>
        /// Created last, so its sequence number is the total record count, header and trailer
        /// included.
        /// </summary>
        private BancoBradescoCob400TrailerPriveVik ObterTrailer()
        {
            var trailler = new BancoBradescoCob400TrailerPriveVik
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return trailler;
        }

        /// <summary>
        /// Always called first, so on a fresh instance the header's sequence number is 1.
        /// DataGeracao is the local date at generation time.
        /// </summary>
        private BancoBradescoCob400HeaderPriveVik ObterRegistroHeaderArquivo()
        {
            return new BancoBradescoCob400HeaderPriveVik
            {
                Banco = "237",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = this.ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NomeDoBanco = "BRADESCO",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and the counter always holds the last
            // number issued.
            return ++SequencialRegistroArquivo;
        }
        
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
            }

            // Any inscription type other than Cnpj or Cpf falls through to "0".
            return "0";
        }
    }
}
