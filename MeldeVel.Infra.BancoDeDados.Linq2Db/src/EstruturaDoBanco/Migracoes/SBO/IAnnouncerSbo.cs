/*
 * Output sink for SBO migration progress: headings, messages, emphasis, errors, elapsed time, and
 * raw writes with an escape flag.
 */
using System;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO
{
    public interface IAnnouncerSbo
    {
        void Heading(string message);
        void Say(string message);
        void Emphasize(string message);
        void ElapsedTime(TimeSpan timeSpan);
        void Error(string message);
        void Write(string message, bool escaped);
    }
}
