/*
 * Returns approval administration data in one object: the approval headers, their lines and the
 * branches. The constructor creates all three lists empty, so a consumer can enumerate them
 * without null checks unless a caller later assigns null.
 */
using System.Collections.Generic;

using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;

namespace TortaRia.Web.API.ViewModels.AdmintracoesAprovacao
{
    public class AdministracaoAprovacaoDto
    {
        public AdministracaoAprovacaoDto()
        {
            AdministracoesAprovacao = new List<AdministracaoAprovacao>();
            AdministracoesAprovacaoLinha = new List<AdministracaoAprovacaoLinha>();
            Filiais = new List<Filial>();
        }

        public List<AdministracaoAprovacao> AdministracoesAprovacao { get; set; }
        public List<AdministracaoAprovacaoLinha> AdministracoesAprovacaoLinha { get; set; }
        public List<Filial> Filiais { get; set; }
    }
}
