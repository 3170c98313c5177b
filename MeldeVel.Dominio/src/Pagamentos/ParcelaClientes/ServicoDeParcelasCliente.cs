using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes;

/// <summary>
/// Customer installments that a transfer to the customer may pay; those with a positive balance
/// are the ones still owed.
/// </summary>
public class ServicoDeParcelasCliente : IServicoDeParcelasCliente
{
    private readonly ITodasAsParcelasClientes _todasAsParcelasClientes;
    private readonly IFiltroParcelasClientePorSaldoPositivo _filtroPorSaldoPositivo;
    private readonly ITodasAsFiliais _todasAsFiliais;

    public ServicoDeParcelasCliente(ITodasAsParcelasClientes todasAsParcelasClientes,
        IFiltroParcelasClientePorSaldoPositivo filtroPorSaldoPositivo,
        ITodasAsFiliais todasAsFiliais)
    {
        _todasAsParcelasClientes = todasAsParcelasClientes;
        _filtroPorSaldoPositivo = filtroPorSaldoPositivo;
        _todasAsFiliais = todasAsFiliais;
    }

    public List<ParcelaCliente> ObterPor(params IFiltroParcelaCliente[] filtroDaParcelaClientes) =>
        _todasAsParcelasClientes.ObterPor(filtroDaParcelaClientes);

    /// <summary>
    /// The positive balance filter is added to the given ones, unless one of them already is it.
    /// </summary>
    public List<ParcelaCliente> ObterParcelasComSaldoPositivoParaCliente(params IFiltroParcelaCliente[] filtroDaParcelaClientes)
    {
        var filtros = (filtroDaParcelaClientes ?? new IFiltroParcelaCliente[0]).ToList();
        var filtroPorSaldo = filtros.OfType<IFiltroParcelasClientePorSaldoPositivo>().FirstOrDefault();
        if (filtroPorSaldo == null)
        {
            filtroPorSaldo = _filtroPorSaldoPositivo;
            filtros.Add(filtroPorSaldo);
        }

        filtroPorSaldo.FiltrasSaldoPositivo = true;
        return _todasAsParcelasClientes.ObterPor(filtros.ToArray());
    }

    /// <summary>
    /// FiltrosParcelasCliente carries no criteria of its own, so only the balance is filtered.
    /// </summary>
    public List<ParcelaCliente> ObterParcelasComSaldoPositivoParaCliente(FiltrosParcelasCliente filtrosParcelasCliente) =>
        ObterParcelasComSaldoPositivoParaCliente(new IFiltroParcelaCliente[0]);

    public void PreencherCombos(List<ParcelaCliente> parcelas, bool preencherCombos)
    {
        // Branches are loaded once for the whole list and matched in memory.
        if (parcelas == null || !parcelas.Any() || !preencherCombos)
            return;

        var filiais = _todasAsFiliais.ObterTodas(null);
        parcelas.ForEach(parcela =>
        {
            var filial = filiais.FirstOrDefault(f => f.Codigo == parcela.CodigoDaFilial);
            parcela.FilialDescricao = filial?.NomeDaEmpresa ?? string.Empty;
            parcela.FilialCombo = filial != null ? $"{filial.Codigo} - {filial.NomeDaEmpresa}" : string.Empty;
            parcela.DescricaoTipoDeDocumento = parcela.TipoDeDocumento.GetDescription();
        });
    }
}
