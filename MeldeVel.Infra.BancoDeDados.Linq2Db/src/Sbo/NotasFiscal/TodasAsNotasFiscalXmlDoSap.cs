/*
 * Creates and cancels SAP Business One invoices through the SAPbobsCOM API. Incluir turns the
 * invoice model into XML, loads it into an oInvoices business object, sets the main usage and adds
 * it, retrying on two specific return codes. Cancelar loads an existing invoice by key and adds
 * its cancellation document. Both methods run inside a transaction from the transaction control
 * and call Complete only after the SAP call succeeds.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;

public class TodasAsNotasFiscalXmlDoSap : ITodasAsNotasFiscalXmlDoSap
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IControleDeTransacao _controleDeTransacao;
    public TodasAsNotasFiscalXmlDoSap(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, IUsuarioConectado usuarioConectado)
    {
        _controleDeTransacao = controleDeTransacao;
        _empresaDoSapConectada = empresaDoSapConectada;
        _usuarioConectado = usuarioConectado;
    }

    public int Incluir(NotaFiscalSap notaFiscalSap)
    {
        // An exception anywhere below skips Complete before the using disposes the transaction.
        using var transacao = _controleDeTransacao.Crie();
        var conexao = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);

        var documento = (Documents)conexao.GetBusinessObject(BoObjectTypes.oInvoices);

        var conversaoDeNotaFiscalSapEmXml = new ConversaoDeNotaFiscalSapEmXml();
        var xmlAsString = conversaoDeNotaFiscalSapEmXml.ObterXml(notaFiscalSap, null);

        conexao.XmlExportType = BoXmlExportTypes.xet_ExportImportMode;
        // With XMLAsString set, ReadXml below treats its first argument as XML text rather than as
        // a file path.
        conexao.XMLAsString = true;

        documento.Browser.ReadXml(xmlAsString, 0);
        AtualizarUtilizacaoPrincipal(notaFiscalSap, documento);

        // Only these two Add return codes are retried; any other nonzero code throws at once with
        // the company's last error.
        int[] erros = { -2038, -2035 };
        
        var resultado = documento.Add();
        if (resultado != 0)
        {
            if (!erros.Contains(resultado))
                throw new Exception($"Erro [{conexao.GetLastErrorCode()} - {conexao.GetLastErrorDescription()}]");

            // Each retry waits 500 ms, fetches the company again and rebuilds the document from
            // the same XML. The counter reaches 3 on the third retry, so Add runs at most four
            // times in all.
            int tentativas = 0;
            while (true)
            {
                tentativas++;
                Thread.Sleep(500);

                conexao = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
                documento = (Documents)conexao.GetBusinessObject(BoObjectTypes.oInvoices);
                documento.Browser.ReadXml(xmlAsString, 0);
                AtualizarUtilizacaoPrincipal(notaFiscalSap, documento);
                
                resultado = documento.Add();
                if (resultado == 0)
                    break;

                if (!erros.Contains(resultado) || tentativas == 3)
                    throw new Exception($"Erro [{conexao.GetLastErrorCode()} - {conexao.GetLastErrorDescription()}]");
            }
        }

        // The new document key comes from the connection that made the successful Add, is stored
        // on the model and is returned.
        notaFiscalSap.DocumentoId = conexao.GetNewObjectKey().To<int>();

        transacao.Complete();

        return notaFiscalSap.DocumentoId;
    }

    private static void AtualizarUtilizacaoPrincipal(NotaFiscalSap notaFiscalSap, Documents vInvoice)
    {
        // With no lines, the fallback "0" gives main usage 0.
        vInvoice.TaxExtension.MainUsage = (notaFiscalSap.Linhas.FirstOrDefault()?.UtilizacaoCodigo ?? "0").To<int>();
    }

    public void Cancelar(NotaFiscalSap notaFiscalSap)
    {
        using var transacao = _controleDeTransacao.Crie();

        var conexao = transacao.Company<ICompany>(_empresaDoSapConectada, _usuarioConectado);
        var documento = (Documents)conexao.GetBusinessObject(BoObjectTypes.oInvoices);
        
        // An invoice not found by key returns silently, without calling Complete.
        if (!documento.GetByKey(notaFiscalSap.DocumentoId)) return;
        var documentoDeCancelamento = documento.CreateCancellationDocument();
        // A null cancellation document and a failed Add both throw with the company's last error
        // code and description.
        if (documentoDeCancelamento is null || documentoDeCancelamento.Add() != 0)
            throw new Exception("{0} - {1}\n{2}".Fmt(conexao.GetLastErrorCode(), conexao.GetLastErrorDescription(), "Processo: Cancelamento das notas ficais de saída"));
        
        transacao.Complete();
    }
}
