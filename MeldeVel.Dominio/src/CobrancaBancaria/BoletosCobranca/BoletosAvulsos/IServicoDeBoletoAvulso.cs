/*
 * Declares the service operations for BoletoAvulso: importing from a CSV file path, saving and
 * removing lists, querying by a FiltroBoletoAvulso and turning records into BoletoDeCobranca
 * results. SalvarEProcessarIndividual handles one record and returns one BoletoDeCobranca.
 * Processar returns a Tuple whose first item is the BoletoDeCobranca list and whose second is the
 * DocumentoExcessao list, so a caller reads both from one batch.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    public interface IServicoDeBoletoAvulso
    {
        void ImportarBoletoAvulsoArquivoCsv(string nomeELocalArquivo);
        void Salvar(List<BoletoAvulso> boletoAvulsos);
        BoletoDeCobranca SalvarEProcessarIndividual(BoletoAvulso boletoAvulso);
        Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> Processar(List<BoletoAvulso> boletoAvulsos);
        void Remover(List<BoletoAvulso> boletoAvulsos);
        List<BoletoAvulso> ObterPor(FiltroBoletoAvulso filtroBoletoAvulso);
        List<DocumentoOuParcela> ObterDocumentoOuParcelaDe(List<BoletoAvulso> boletoAvulsos, EmpresaLocal empresaLocal, List<ContratoBancario> contratos);
        string ObterModeloCsvParaImportacao();
    }
}
