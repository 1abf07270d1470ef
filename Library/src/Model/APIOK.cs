/*
 * These types are data shapes for API replies. APIOK carries a code, status, message, document id
 * and file, and APIErrorSimple carries a flat error with a trace id and a field. The other types
 * nest into a schema-like error description in which each leaf gives a type and an example. Errors
 * points through Items back to Properties, so the description can contain itself at any depth.
 */
using System.Collections.Generic;

namespace Model
{
    public class APIOK
    {
        public string code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public string documentid { get; set; }
        public string file { get; set; }
    }

    public class APIErrorSimple
    {
        public string code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public string traceid { get; set; }
        public string field { get; set; }
    }

    public class APIErrorExtended
    {
        public string type { get; set; }
        public List<string> required { get; set; }
        /// <summary>
        /// Properties is shared with Items, so a change to Properties affects both the top level
        /// and every nested error entry.
        /// </summary>
        public Properties properties { get; set; }
    }

    public class Code
    {
        public string type { get; set; }
        public string pattern { get; set; }
        public string example { get; set; }
    }

    public class Errors
    {
        public string type { get; set; }
        public string description { get; set; }
        public Items items { get; set; }
    }

    public class Field
    {
        public string type { get; set; }
        public string description { get; set; }
        public string example { get; set; }
    }

    public class Items
    {
        public string type { get; set; }
        public Properties properties { get; set; }
    }

    public class Message
    {
        public string type { get; set; }
        public string example { get; set; }
    }

    public class Properties
    {
        public Code code { get; set; }
        public Status status { get; set; }
        public Message message { get; set; }
        public TraceId traceId { get; set; }
        public Field field { get; set; }
        public Errors errors { get; set; }
    }

    /// <summary>
    /// Root has no members, so it carries no data.
    /// </summary>
    public class Root
    {
    }

    public class Status
    {
        public string type { get; set; }
        /// <summary>
        /// example is an int here, while the example members of Code, Field, Message and TraceId
        /// are strings.
        /// </summary>
        public int example { get; set; }
    }

    public class TraceId
    {
        public string type { get; set; }
        public string example { get; set; }
    }
}
