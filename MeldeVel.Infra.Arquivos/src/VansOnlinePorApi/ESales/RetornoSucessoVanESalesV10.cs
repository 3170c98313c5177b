/*
 * Shape of an E-Sales success reply, holding its list of item strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.ESales
{
    public  class RetornoSucessoVanESalesV10
    {
        public List<string> items { get; set; }
    }

}
