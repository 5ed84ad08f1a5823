/*
 * Gathers several exceptions into one, can flatten nested groups into a single level, and lists
 * every inner exception in its text. The constructor copies the given sequence, so later changes
 * to that sequence do not show up in InnerExceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace System
{
    public class AggregateException : Exception
    {
        public AggregateException(IEnumerable<Exception> innerExceptions)
        {
            // ToList takes a snapshot, and it throws if innerExceptions is null.
            InnerExceptions = new ReadOnlyCollection<Exception>(innerExceptions.ToList());
        }

        public ReadOnlyCollection<Exception> InnerExceptions { get; private set; }

        /// <summary>
        /// Recurses into nested groups; for example, [x, group[y, group[z]]] flattens to [x, y, z].
        /// </summary>
        public AggregateException Flatten()
        {
            List<Exception> exceptions = new List<Exception>();
            foreach (Exception inner in InnerExceptions)
            {
                if (inner is AggregateException)
                    exceptions.AddRange(((AggregateException)inner).Flatten().InnerExceptions);
                else
                    exceptions.Add(inner);
            }
            return new AggregateException(exceptions);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(base.ToString());
            foreach (Exception inner in InnerExceptions)
            {
                // AppendLine adds its own newline, so each inner exception is preceded by a blank
                // line and a dashed rule.
                sb.AppendLine("\n-----------------");
                sb.AppendLine(inner.ToString());
            }
            return sb.ToString();
        }

    }
}
