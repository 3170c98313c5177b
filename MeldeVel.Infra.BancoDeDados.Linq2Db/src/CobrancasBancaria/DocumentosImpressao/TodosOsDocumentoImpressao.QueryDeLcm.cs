/*
 * Builds a deferred LINQ to DB query that turns journal-entry lines, taken from headers whose
 * TipoDocumento is ObjetoDeDocumentoEnum.LancamentoContabil, into DocumentoImpressao rows. Each
 * row carries partner and fiscal data plus counters for the boletos already issued against that
 * line. Boletos that are not Cancelado or Substituido, and that belong to a company row whose
 * BancoDeDados matches the given local company, are collected twice: once from the boleto itself
 * and once through its parcela rows. The two sets are unioned and left-joined to the entry lines,
 * grouped per line so the counters can be summed, and the optional filter is applied last. Nothing
 * runs until the returned IQueryable is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;

public partial class TodosOsDocumentoImpressao : Repositorio<DocumentoImpressao>, ITodosOsDocumentoImpressao
{
    /// <summary>
    /// Requires _bancoDeDadosAddon to be set, as the null-forgiving accesses show. Boleto, parcela
    /// and company tables are read from that addon database, while the journal-entry and partner
    /// tables are read through db without a database name. empresaLocal is used only for its
    /// BancoDeDados value.
    /// </summary>
    private IQueryable<DocumentoImpressao> ObterQueryDocumentosPorLcm(IEmpresaLocal empresaLocal, DataConnection db,
        Expression<Func<DocumentoImpressao, bool>>? expressaoDeFiltros)
    {
        // Both statuses are cast to int because Status is compared as an int. LINQ to DB turns
        // Contains on this local list into a NOT IN over the two values.
        var listaStatusCancelado = new List<int> { (int)MeldeVel.Infra.Arquivos.CobrancaBancaria.StatusDeBoletoEnum.Cancelado, (int)MeldeVel.Infra.Arquivos.CobrancaBancaria.StatusDeBoletoEnum.Substituido };

        IQueryable<BoletoDeCobranca> queryBoe = ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon!.BancoDeDados)
            .Where(x => !listaStatusCancelado.Contains(x.Status));

        // The company rows selected here are what the joins on EmpresaId = Codigo use to keep only
        // boletos of the local company.
        IQueryable<EmpresaLocal> queryEmpresa = ObterTabela<EmpresaLocal>(db, _bancoDeDadosAddon!.BancoDeDados)
            .Where(x => x.BancoDeDados == empresaLocal.BancoDeDados);

        // Declared once so that both boleto queries apply the same company restriction.
        Expression<Func<BoletoDeCobranca, EmpresaLocal, bool>> joinOnEmpresa =
            (boleto, empresa) => boleto.EmpresaId == empresa.Codigo;

        // One row per boleto, keyed by the document and parcel stored on the boleto itself.
        // QuantidadeBoleto is the constant 1, so summing it later counts boleto rows. The member
        // names, order and types must match queryDasParcelas, so both projections are the same
        // anonymous type and Union compiles.
        var queryDoBoleto =
            from boe in queryBoe.InnerJoin(queryEmpresa, joinOnEmpresa, (boleto, empresa) => new
            {
                Parcela = boleto.ParcelaId,
                DocumentoId = boleto.DocumentoId,
                TipoDocumento = boleto.TipoDeDocumento,
                SerialNota = boleto.SerialDaNf,
                BoletoId = boleto.Codigo,
                NrImpressao = boleto.NrImpressao,
                NrBoletoEnviado = boleto.NrBoletoEnviado,
                DataGeracaoBoleto = boleto.DataGeracaoBoleto,
                NrEmailEnviado = boleto.NrEmailEnviado,
                QuantidadeBoleto = 1,
                DataDeEnvio = boleto.DataDeEnvio
            }) select boe;

        IQueryable<BoletoDeCobrancaParcela> queryBoeParcela = ObterTabela<BoletoDeCobrancaParcela>(db, _bancoDeDadosAddon!.BancoDeDados);
        // Each parcela row points to its parent boleto through BoletoId.
        Expression<Func<BoletoDeCobranca, BoletoDeCobrancaParcela, bool>> joinOnBoeParcela = (boleto, boeParcela) => boleto.Codigo == boeParcela.BoletoId;
        // One row per parcela covered by a boleto. Document, type, serial and parcel come from the
        // parcela row, while the counters and dates come from the parent boleto. A boleto spanning
        // three parcelas therefore yields three rows, each carrying the same NrImpressao.
        var queryDasParcelas =
            from boe in ObterTabela<BoletoDeCobranca>(db, _bancoDeDadosAddon!.BancoDeDados)
                .Where(x => !listaStatusCancelado.Contains(x.Status))
                .InnerJoin(queryEmpresa, joinOnEmpresa, (boleto, empresa) => boleto)
                .InnerJoin(queryBoeParcela, joinOnBoeParcela, (boleto, boeParcela) => new
                {
                    Parcela = boeParcela.Parcela,
                    DocumentoId = boeParcela.DocumentoId,
                    TipoDocumento = boeParcela.TipoDocumento,
                    SerialNota = boeParcela.SerialNota,
                    BoletoId = boeParcela.BoletoId,
                    NrImpressao = boleto.NrImpressao,
                    NrBoletoEnviado = boleto.NrBoletoEnviado,
                    DataGeracaoBoleto = boleto.DataGeracaoBoleto,
                    NrEmailEnviado = boleto.NrEmailEnviado,
                    QuantidadeBoleto = 1,
                    DataDeEnvio = boleto.DataDeEnvio
                })
            select boe;

        // Union rather than Concat drops identical rows. If a boleto's own row and one of its
        // parcela rows agree on every column, such as document 10, parcel 1, same serial and same
        // BoletoId, only one survives, so that boleto counts as 1, not 2.
        var queryUnio = queryDasParcelas.Union(queryDoBoleto);

        // Used only by the correlated CNPJ and CPF subqueries below.
        var queryDadosFicaisParceiro = ObterQueryDadosFicaisParceiro(db);

        // Header and line are matched on both TransacaoId and TipoObjeto. Lines whose header is
        // not a journal entry never reach the result.
        var queryLacto = ObterTabela<LancamentoContabil>(db)
            .Where(x => x.TipoDocumento == (int)ObjetoDeDocumentoEnum.LancamentoContabil)
            .InnerJoin(ObterTabela<LancamentoContabilLinha>(db), (lancamento, lactoLinha) => lactoLinha.TransacaoId == lancamento.TransacaoId &&
                                                                                             lactoLinha.TipoObjeto == lancamento.TipoObjeto,
                (lancamento, lactoLinha) => new { lancamento, lactoLinha });
        // Inner join: a line whose ParceiroCodigo has no partner row is dropped.
        var queryLancto = queryLacto.InnerJoin(ObterTabela<MeldeVel.Dominio.Parceiros.Parceiro>(db),
            (lancamento, parcerio) => lancamento.lactoLinha.ParceiroCodigo == parcerio.Codigo,
            (lancamento, parcerio) => new { lancamento.lancamento, lancamento.lactoLinha, parcerio });

        // Flattens line, header and partner into one row per line. Observacao uses the header
        // Historico when the line's trimmed Historico is empty. NumeroRefCliente, Numero and
        // NumeroSerial all come from the header Referencia. CNPJ and CPF are correlated subqueries
        // over the partner's fiscal rows with a blank address code, and Max picks a single value
        // when several rows exist.
        var queryLanctoComParceiro = queryLancto
            .Select(lancto => new
            {
                LinhaId = lancto.lactoLinha.LinhaId,
                GerarBoleto = 1,
                TipoObjeto = lancto.lancamento.TipoObjeto,
                TransacaoId = lancto.lancamento.TransacaoId,
                DataVencimento = lancto.lactoLinha.DataVencimento,
                ParceiroCodigo = lancto.parcerio.Codigo,
                ParceiroNome = lancto.parcerio.RazaoSocial,
                ParceiroFantasia = lancto.parcerio.NomeFantasia,
                GrupoParceiro = lancto.parcerio.Grupo,
                Status = lancto.lancamento.Status,
                EstadoUf = lancto.parcerio.EstadoUf,
                DataReferencia = lancto.lancamento.DataReferencia,
                DataLancamento = lancto.lancamento.DataLancamento,
                FilialCodigo = lancto.lactoLinha.FilialId,
                NumeroRefCliente = lancto.lancamento.Referencia,
                Numero = lancto.lancamento.Referencia,
                NumeroSerial = lancto.lancamento.Referencia,
                ParceiroEstado = lancto.parcerio.EstadoUf,
                Projeto = lancto.lancamento.Projeto,
                TotalDaParcela = lancto.lactoLinha.SaldoDebito,
                TotalDocumento = lancto.lactoLinha.SaldoDebito,
                TaxaMoeda = lancto.lancamento.TaxaMoeda,
                SaldoDocumentoFc = lancto.lactoLinha.ValorCreditoEstrangeiro,
                SaldoDaParcelaFc = lancto.lactoLinha.ValorDebitoEstrangeiro,
                ValorTotalFc = lancto.lactoLinha.SaldoDebito,
                MoedaCodigo = lancto.lancamento.MoedaCodigo,
                Observacao = string.IsNullOrEmpty(lancto.lactoLinha.Historico.Trim()) ? lancto.lancamento.Historico : lancto.lactoLinha.Historico,
                Ref1Lancamento = lancto.lactoLinha.Referencia1,

                ParceiroCnpj = queryDadosFicaisParceiro
                    .Where(c => c.CodigoDoParceiro == lancto.parcerio.Codigo &&
                                string.IsNullOrEmpty(c.CodigoDoEndereco.Trim()))
                    .Max(c => c.Cnpj),
                ParceiroCpf = queryDadosFicaisParceiro
                    .Where(c => c.CodigoDoParceiro == lancto.parcerio.Codigo &&
                                string.IsNullOrEmpty(c.CodigoDoEndereco.Trim()))
                    .Max(c => c.Cpf),

                InformacaoCobranca = lancto.lactoLinha.InformacaoCobranca,
                NumeroDaFatura = lancto.lancamento.NumeroDaFatura,
            });

        // Left join: a line with no boleto still yields one row, with boletoDoInt null. A line
        // matched by two boleto rows yields two rows.
        var query = from docDoSap in queryLanctoComParceiro
                    join boletoDoInt in queryUnio
                        on new
                        {
                            // Composite key: the entry's TransacaoId, TipoObjeto and LinhaId are
                            // matched against the boleto's DocumentoId, TipoDocumento and Parcela.
                            TransacaoId = docDoSap.TransacaoId,
                            TipoDocumento = docDoSap.TipoObjeto,
                            ParcelaId = docDoSap.LinhaId
                        }
                        equals
                        new
                        {
                            // Members are renamed to the left side's names so that both anonymous
                            // key types are identical, which equals requires.
                            TransacaoId = boletoDoInt.DocumentoId,
                            TipoDocumento = boletoDoInt.TipoDocumento,
                            ParcelaId = boletoDoInt.Parcela
                        }
                    into boletosGrupo
                    from boletoDoInt in boletosGrupo.DefaultIfEmpty()
                    select new { lancamento = docDoSap, boletoDoInt };
        // Every key column comes from the line itself, so each group is exactly one entry line
        // together with its matched boleto rows. This collapses the extra rows added by the left
        // join and lets the counters be summed.
        var groupedQuery = query.GroupBy(x => new
        {
            x.lancamento.TipoObjeto,
            x.lancamento.TransacaoId,
            x.lancamento.LinhaId,
            x.lancamento.DataVencimento,
            x.lancamento.ParceiroCodigo,
            x.lancamento.ParceiroNome,
            x.lancamento.ParceiroFantasia,
            x.lancamento.GrupoParceiro,
            x.lancamento.EstadoUf,
            x.lancamento.DataReferencia,
            x.lancamento.DataLancamento,
            x.lancamento.FilialCodigo,
            x.lancamento.Status,
            x.lancamento.NumeroRefCliente,
            x.lancamento.Numero,
            x.lancamento.NumeroSerial,
            x.lancamento.ParceiroEstado,
            x.lancamento.Projeto,
            x.lancamento.TotalDaParcela,
            x.lancamento.TotalDocumento,
            x.lancamento.TaxaMoeda,
            x.lancamento.SaldoDocumentoFc,
            x.lancamento.SaldoDaParcelaFc,
            x.lancamento.ValorTotalFc,
            x.lancamento.MoedaCodigo,
            x.lancamento.Observacao,
            x.lancamento.GerarBoleto,
            x.lancamento.Ref1Lancamento,
            x.lancamento.ParceiroCnpj,
            x.lancamento.ParceiroCpf,
            x.lancamento.InformacaoCobranca,
            x.lancamento.NumeroDaFatura
        });
        // Counters treat a null boleto as 0. For example, a line matched by two boleto rows with
        // NrImpressao 2 and 1 gets QuantidadeDeBoleto 2 and QuantidadeDeBoletoImpresso 3, with
        // GerarBoleto false and QuantidadeGerarBoleto 0. An unmatched line gets zeros, GerarBoleto
        // true and QuantidadeGerarBoleto 1. The DataGeracaoBoleto and DataDeEnvio subqueries
        // filter only by type and document, not by parcel, so they return the earliest generation
        // date and latest send date across every boleto row of the whole transaction.
        // SaldoDaParcela repeats TotalDaParcela, which is the line's SaldoDebito. SequenciaId -1
        // and the fixed zeros and nulls fill fields that journal entries have no source for.
        IQueryable<DocumentoImpressao> documentos = groupedQuery.Select(doc => new DocumentoImpressao
        {
            DocumentoTipo = doc.Key.TipoObjeto, // é o Tipo do documento, no sql tem o mesmo valor que o tipo de objeto
            DocumentoId = doc.Key.TransacaoId,
            ParcelaId = doc.Key.LinhaId,
            Parcelas = 1, // each journal-entry line is one instalment
            QuantidadeDeBoleto = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.QuantidadeBoleto : 0),
            QuantidadeDeBoletoImpresso = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.NrImpressao : 0),
            QuantidadeBoletoEnviado = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.NrBoletoEnviado : 0),
            QuantidadeEmailEnviado = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.NrEmailEnviado : 0),
            DataVencimento = doc.Key.DataVencimento,
            ParceiroCodigo = doc.Key.ParceiroCodigo,
            ParceiroNome = doc.Key.ParceiroNome,
            ParceiroFantasia = doc.Key.ParceiroFantasia,
            GrupoDoParceiro = doc.Key.GrupoParceiro,
            EstadoUf = doc.Key.EstadoUf,
            DataDoDocumento = doc.Key.DataReferencia,
            DataLancamento = doc.Key.DataLancamento,
            DataGeracaoBoleto = queryUnio
                .Where(x => x.TipoDocumento == doc.Key.TipoObjeto && x.DocumentoId == doc.Key.TransacaoId)
                .DefaultIfEmpty()
                .Min(x => x.DataGeracaoBoleto),
            FilialCodigo = doc.Key.FilialCodigo,
            Status = doc.Key.Status,
            NumeroRefCliente = doc.Key.NumeroRefCliente,
            Numero = Convert.ToInt32(doc.Key.Numero),
            NumeroSerial = Convert.ToInt32(doc.Key.NumeroSerial),
            ParceiroEstado = doc.Key.EstadoUf,
            Projeto = doc.Key.Projeto,
            TotalDaParcela = doc.Key.TotalDaParcela,
            TotalDocumento = doc.Key.TotalDocumento,
            SaldoDaParcela = doc.Key.TotalDaParcela,
            TaxaMoeda = doc.Key.TaxaMoeda,
            SaldoDocumentoFc = doc.Key.SaldoDocumentoFc,
            SaldoDaParcelaFc = doc.Key.SaldoDaParcelaFc,
            ValorTotalFc = doc.Key.ValorTotalFc,
            MoedaCodigo = doc.Key.MoedaCodigo,
            Observacao = doc.Key.Observacao,
            QuantidadeGerarBoleto = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.QuantidadeBoleto : 0) < 1 ? 1 : 0,
            GerarBoleto = doc.Sum(d => d.boletoDoInt != null ? d.boletoDoInt.QuantidadeBoleto : 0) < 1 ? true : false,
            DataDeEnvio = queryUnio
                .Where(x => x.TipoDocumento == doc.Key.TipoObjeto && x.DocumentoId == doc.Key.TransacaoId)
                .Max(x => (DateTime?)x.DataDeEnvio),
            Ref1Lancamento = doc.Key.Ref1Lancamento,
            SequenciaId = -1,
            ParceiroCnpj = doc.Key.ParceiroCnpj,
            ParceiroCpf = doc.Key.ParceiroCpf,
            InformacaoCobranca = doc.Key.InformacaoCobranca,
            NumeroDaFatura = doc.Key.NumeroDaFatura,
            ModeloId = 0,
            StatusBoleto = 0,
            CodigoVendedor = 0,
            FormaDePagamento = null,
            CodEstadoEnderecoCobranca = null,
            CodMunicipioEnderecoCobranca = null,
            NumeroNfse = null
        });

        // The filter applies to the projected DocumentoImpressao, so it must be written against
        // its properties. It becomes an outer WHERE around the grouped query.
        return expressaoDeFiltros == null ? documentos : documentos.Where(expressaoDeFiltros);
    }
}
