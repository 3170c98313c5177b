/*
 * Produces a remittance file for the collection account: a header record, one detail record per
 * collection document and a trailer. The records are written through a FileHelpers multi-record
 * engine that knows these three record types. CrieListaDeRegistros builds them in that order, and
 * each record takes its sequence number from one counter that goes up on every call. So the header
 * is 1, the details follow and the trailer carries the last number. Names and addresses are
 * uppercased and stripped of accents and symbols before they are written.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444.Registros;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444
{
    public class RemessaIDServicosFianceirosCob444 : BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Record counter shared by header, details and trailer; it starts at zero and is only
        /// advanced through ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        private const string NumeroUm = "1";

        public RemessaIDServicosFianceirosCob444()
        {
            LayoutBancario = new IDServicosFianceirosCobLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine chooses each record's layout by its type, so it must know every type that
            // CrieListaDeRegistros returns.
            return new MultiRecordEngine(
                typeof(IDServicosFianceirosCob444Header),
                typeof(IDServicosFianceirosCob444Detalhe),
                typeof(IDServicosFianceirosCob444Trailer)
            );
        }
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            // This call order fixes the sequence numbers: three documents give header 1, details 2
            // to 4 and trailer 5.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailler = this.ObterTrailer();
            listaDeRegistros.Add(trailler);
        }

        private IDServicosFianceirosCob444Trailer ObterTrailer()
        {
            // The trailer holds only its own sequence number, which equals the total record count
            // because it is built after all the details.
            var trailler = new IDServicosFianceirosCob444Trailer()
            {
                SequencialRegistro = ObterSequencialRegistroNoArquivo().ToString()
            };
            return trailler;
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Detail records follow the order of the account's document list.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe = this.ObterRegistroDetalhe(documento);
                listaDeRegistros.Add(registroDetalhe);
            }
        }

        private IDServicosFianceirosCob444Detalhe ObterRegistroDetalhe(DocumentoCobranca documento)
        {
            // DM and DSF are the only document types for which the first invoice number is sent as
            // the duplicate number; for other types that field is empty.
            const string NAI = "DM";
            const string DSI = "DSF";
            var ok = "N";
            const string coobrigacao = "01";
            // The fixed bank code is sent only for document type 51; for other types NumeroBanco
            // is blank. The first invoice key is used when there is one, otherwise an empty
            // string. Person-type codes are padded to two digits, for example 2 becomes 02.
            // IdentificacaoTituloBanco is the NossoNumero digits left-padded with zeros to twelve
            // and not cut when longer.
            var detalheRegistro = new IDServicosFianceirosCob444Detalhe
            {
                NumeroBanco = documento.TipoDocumento.Equals("51") ? "439" : String.Empty,
                BancoEncarregado = documento.NumeroBanco,
                AgenciaDepositaria = documento.AgenciaCedente,
                ChaveNf = documento.NotasFiscais?.FirstOrDefault()?.Chave ?? "",
                CondicaoEmissaoPapeleta = "1",
                IdentificacaoEmissaoPapeletaDebitoAutomatico = ok,
                NumeroControleParticipante = documento.NumeroControle,
                IdentificacaoOcorrencia = this.ContaCorrenteCobranca.AcaoRemessa,
                NumeroDocumento = documento.NumeroDocumento?.RemovaSimbolos(),
                DataVencimento = documento.DataVencimento,
                EspecieTitulo = documento.TipoDocumento,
                DataEmissao = documento.DataDocumento,
                ValorTitulo = documento.ValorDocumento,
                Coobrigacao = coobrigacao,
                NumeroTermoDeCessao = documento.CodigoConvenio,
                TipoPessoa = this.ObterTipoDeInscricao(ContaCorrenteCobranca.Cedente.TipoDeInscricao).PadLeft(2, '0'),
                ValorPresenteParcela = documento.ValorAquisicao,
                TipoInscricaoSacado = this.ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).PadLeft(2, '0'),
                InscricaoSacado = documento.Sacado.CnpjCpf?.Trim().RemovaSimbolos(),
                NomeSacado = documento.Sacado.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoCompleto = documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroNfDuplicata = ((documento.TipoDocumento == NAI || documento.TipoDocumento == DSI) ? documento.NotasFiscais?.FirstOrDefault()?.Numero : string.Empty),
                Cep = documento.Sacado.Cep.RemovaSimbolos(),
                Cedente = this.ObterCedente(documento),
                SequencialRegistro = ObterSequencialRegistroNoArquivo().ToString(),
                IdentificacaoTituloBanco = documento.NossoNumero?.RemovaSimbolos().PadLeft(12, '0')
};
            return detalheRegistro;
        }

        private string ObterCedente(DocumentoCobranca documento)
        {
            // Name is cleaned first, then padded or cut to exactly 46 columns;
            // the CNPJ/CPF is zero-padded to 14, giving 60 columns.
            return
                $"{(documento.Cedente.Nome ?? string.Empty).EmMaiusculo().RemoverAcentos().RemovaSimbolos().PadRight(46, ' ').Substring(0, 46)}{documento.Cedente.CnpjCpf?.Trim().RemovaSimbolos().PadLeft(14, '0')}";
        }

        /// <summary>
        /// CNPJ maps to 2, CPF to 1 and any other inscription type to 0.
        /// </summary>
        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoInscricao)
        {
            switch (tipoInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var headerRegistro = this.ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(headerRegistro);
        }

        private IDServicosFianceirosCob444Header ObterRegistroHeaderArquivo()
        {
            // The system identifier, literal and service code are the same in every file; the file
            // sequence comes from the account's remittance number, and the header takes record
            // number 1 when it is built first.
            const string CodigoIdentificadorNoSistema = "MX";
            var header = new IDServicosFianceirosCob444Header
            {
                NumeroBanco = "439",
                IdentificacaoDoArquivoRemessa = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                CodigoServico = "01",
                DataGravacao = DateTime.Today,
                CodigoOriginador = this.ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().RemovaEspacos(),
                NomeOriginador = this.ContaCorrenteCobranca.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                IdentificacaoSistema = CodigoIdentificadorNoSistema,
                SequencialArquivo = this.ContaCorrenteCobranca.NumeroRemessa.ToString(),
                SequencialRegistro = ObterSequencialRegistroNoArquivo().ToString()
            };
            return header;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Pre-increment, so the first call returns 1 and each later call returns one more.
            var sequencialRegistroArquivo = ++SequencialRegistroArquivo;
            return sequencialRegistroArquivo;
        }
    }
}
