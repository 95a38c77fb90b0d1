/*
 * Carries one loading step's report: an Id, a Type (Start, Finish, Success or Failed), and an
 * optional Message and Duration. Each constructor sets Id and Type plus some mix of the other two,
 * and anything not passed keeps null or 0.
 */
namespace Report.Data
{
    using System;
    using System.Runtime.CompilerServices;

    public class LoadingEvent
    {
        public LoadingEvent(string id, LoadingEventType type)
        {
            this.Id = id;
            this.Type = type;
        }

        public LoadingEvent(string id, LoadingEventType type, string message)
        {
            this.Id = id;
            this.Type = type;
            this.Message = message;
        }

        public LoadingEvent(string id, LoadingEventType type, string message, long duration)
        {
            this.Id = id;
            this.Type = type;
            this.Message = message;
            this.Duration = duration;
        }

        public LoadingEvent(string id, LoadingEventType type, long duration)
        {
            this.Id = id;
            this.Type = type;
            this.Duration = duration;
        }

        public string Id { get; set; }

        public string Message { get; set; }

        public LoadingEventType Type { get; set; }

        public long Duration { get; set; }

        /// <summary>
        /// Nested, so outside code names it LoadingEvent.LoadingEventType.
        /// </summary>
        public enum LoadingEventType
        {
            Start,
            Finish,
            Success,
            Failed
        }
    }
}
