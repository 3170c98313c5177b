/*
 * Extension methods on any object that reach the shared Ninject kernel in
 * AppMeldeVelKernel.Instance.
 */
namespace MeldeVel.UI
{
    using Ninject;
    using Ninject.Parameters;
    using System.Collections.Generic;
    using System.Linq;

    static class AppExtentions
    {
        /// <summary>
        /// Each key/value pair becomes a constructor argument matched by parameter name; the
        /// receiver object is never read.
        /// </summary>
        public static TT Resolve<TT>(this object anyClass, params KeyValuePair<string, object>[] parameters)
                                   => AppMeldeVelKernel.Instance
                                    .Get<TT>(parameters.Select(keyValuePair => new ConstructorArgument(keyValuePair.Key, keyValuePair.Value)).Cast<Ninject.Parameters.IParameter>().ToArray());

        public static IKernel CurrentKernel(this object anyClass) => AppMeldeVelKernel.Instance;
    }
}
