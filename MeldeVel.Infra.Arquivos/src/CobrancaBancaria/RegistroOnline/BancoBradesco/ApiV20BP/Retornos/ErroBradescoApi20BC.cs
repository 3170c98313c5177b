/*
 * Plain classes that map one bank's API error bodies: a general error with per-field messages, and
 * separate code-and-message shapes for token and query failures. They carry no attributes, so the
 * JSON keys must match the property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.ApiV20BP.Retornos
{
    public class ErroBradescoApi20BC
    {
        public string status { get; set; }
        
        public string errorMessage { get; set; }
        
        public List<ErroRegistroBradesco20BC> errors { get; set; }
    }

    public class ErroRegistroBradesco20BC
    {
        public string field { get; set; }
        
        public string message { get; set; }
    }
    
    public class ErroTokenBradesco20BC
    {
        public string code { get; set; }
        
        public string message { get; set; }
    }
    
    public class ErroConsultaBradesco20BC
    {
        public string code { get; set; }
        
        public string message { get; set; }
    }
}
