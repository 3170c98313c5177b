using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(18)]
public partial class _018_OADM_ADM1_Criacao_De_Tabela : Migration { public override void Up() { CriacaoDaTabelaOADM(); AlteracaoDaTabelaOADM(); CriacaoDaTabelaAdm1(); } }
