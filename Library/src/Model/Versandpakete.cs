/*
 * Wraps a list of Versandpaket objects in one container object.
 */
using System.Collections.Generic;

namespace Model
{
    #pragma warning disable IDE1006
    public class Versandpakete
    {
        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public List<Versandpaket> paket { get; set; }
    }
    #pragma warning restore IDE1006
}
