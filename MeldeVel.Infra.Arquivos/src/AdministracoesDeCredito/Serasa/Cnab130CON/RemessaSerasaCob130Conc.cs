/*
 * Builds the reconciliation remittance file as an ordered list of record objects for a FileHelpers
 * MultiRecordEngine to write: one header, one detail per credit transaction, then one trailer. The
 * header and the details read the inherited AdministracaoCredito, and the trailer reports a
 * counter that each detail increments. Because of that shared counter, the trailer has to be built
 * after the details. Header and trailer types come from the CNAB130REC namespace under local
 * aliases.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON.Registros;
using SerasaCob130HeaderConc = MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros.SerasaCob130HeaderRec;
using SerasaCob130TrailerConc = MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130REC.Registros.SerasaCob130TrailerRec;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Serasa.Cnab130CON
{
    public class RemessaSerasaCob130Conc : BaseGerarArquivoRemessaAdminCredito
    {
        /// <summary>
        /// Counts the detail records created on this instance; ObterRegistroDetalheTitulo
        /// increments it and ObterTrailer writes it out.
        /// </summary>
        private int SequencialRegistrosTitulos { get; set; }

        public RemessaSerasaCob130Conc()
        {
            LayoutBancario = new SerasaCob130LayoutConc();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(SerasaCob130TrailerConc),
                typeof(SerasaCob130HeaderConc),
                typeof(SerasaCob130DetalheTituloConc)
                );
        }

        /// <summary>
        /// The order is fixed: header, details, trailer. Building the trailer last lets it report
        /// the detail count accumulated by AdicioneRegistros.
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
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // GroupBy keeps the order in which each CNPJ/CPF first appears and each group's
            // original order, so one payer's titles come out together. Payers A, B, A become A, A,
            // B.
            var titulos = AdministracaoCredito.TransacoesAnaliseCredito.GroupBy(x => x.Sacado.CnpjCpf).ToList();

            foreach (var titulo in titulos)
            {
                var titulosDoMesmoSacado = titulo.ToList();

                foreach (var pgDocumento in titulosDoMesmoSacado)
                {
                    var registroTituloConc = ObterRegistroDetalheTitulo(pgDocumento);
                    listaDeRegistros.Add(registroTituloConc);
                }
            }
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var trailer = ObterTrailer();
            listaDeRegistros.Add(trailer);
        }

        private SerasaCob130HeaderConc ObterRegistroHeaderArquivo()
        {
            // Both reserved values come from the first transaction, and the reader copies them
            // back into every transaction it builds. DataInicio is left unset.
            var header = new SerasaCob130HeaderConc
            {
                CnpjEmpresa = AdministracaoCredito.Cedente.CnpjCpf.RemovaSimbolos(),
                Periodicidade = ObterPeriodicidade(AdministracaoCredito.Periodicidade),
                ReservadoSerasa = AdministracaoCredito.TransacoesAnaliseCredito.FirstOrDefault().ReservadoSerasa1,
                DataFinalPeriodo = AdministracaoCredito.TransacoesAnaliseCredito.FirstOrDefault().ReservadoSerasa3
            };

            return header;
        }

        /// <summary>
        /// Only 1 ("D") and 2 ("S") are accepted; any other value throws and stops the file from
        /// being generated.
        /// </summary>
        private string ObterPeriodicidade(int periodicidade)
        {
            var periodicidadeNormal = "";
            switch (periodicidade)
            {
                case 1:
                    periodicidadeNormal = "D";
                    break;
                case 2:
                    periodicidadeNormal = "S";
                    break;
                default:
                    throw new Exception("Não foi possível identificar o tipo Periodicidade da remessa");
            }

            return periodicidadeNormal;
        }

        private SerasaCob130DetalheTituloConc ObterRegistroDetalheTitulo(TransacaoAnaliseCredito documento)
        {
            // Incremented before the record is built, so after n details the trailer reports n.
            SequencialRegistrosTitulos++;
            var detalheTitulo = new SerasaCob130DetalheTituloConc
            {
                CnpjSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                DataEmissaoTitulo = documento.DataEmissao,
                ValorTitulo = documento.ValorCompromisso,
                DataVencimento = documento.DataVencimento,
                DataPagamento = documento.DataPagamento?.ConverteDataParaString("yyyyMMdd"),
                ReservadoSerasa = documento.ReservadoSerasa2
            };

            PreencherNumeroTitulo(documento, detalheTitulo);

            return detalheTitulo;
        }

        private void PreencherNumeroTitulo(TransacaoAnaliseCredito documento, SerasaCob130DetalheTituloConc detalheTitulo)
        {
            // Uses the document id when the transaction's identifier matches IdDocumento;
            // otherwise it uses the invoice serial.
            var serialOuDocumentoId = documento.IdentificadorDoDocumento ==
                                      Enums.IdentificadorDoDocumentoEnum.IdDocumento.To<int>()
                ? documento.DocumentoId
                : documento.SerialDaNf;

            // "1234567/12" is exactly 10 characters and goes into the 10-position field.
            // "12345678/12" has 11, so it is written as "#D12345678/12" in the 34-position field
            // and the short field stays null. The reader drops those two leading characters again.
            var numTituloAteDezPos = string.Format("{0}/{1}", serialOuDocumentoId, documento.Parcela);
            if (numTituloAteDezPos.Length > 10)
                detalheTitulo.NumTituloMaisQueDezPos = ("#D" + numTituloAteDezPos);
            else
                detalheTitulo.NumTituloAteDezPos = numTituloAteDezPos;
        }

        /// <summary>
        /// QuantRegistrosTitulos is zero-padded to 11 characters, so 3 details become
        /// "00000000003". QuantRegistrosRelacionamennto is not set.
        /// </summary>
        private SerasaCob130TrailerConc ObterTrailer()
        {
            var trailer = new SerasaCob130TrailerConc
            {
                QuantRegistrosTitulos = SequencialRegistrosTitulos.ToString()
            };
            return trailer;
        }
    }
}
