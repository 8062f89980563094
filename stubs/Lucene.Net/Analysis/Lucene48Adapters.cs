// Stand-in for Lucene.Net 2.x: adapters between the 2.x analysis classes and Lucene.Net 4.8.
extern alias LN48;

using System;
using System.IO;
using L48Analysis = LN48::Lucene.Net.Analysis;
using LN48::Lucene.Net.Analysis.TokenAttributes;

namespace Lucene.Net.Analysis
{
    /// <summary>
    /// A Lucene.Net 4.8 analyzer that tokenizes with a 2.x Analyzer. Fields beyond MaxTokens
    /// tokens are cut there.
    /// </summary>
    internal sealed class Lucene48Analyzer : L48Analysis.Analyzer
    {
        internal readonly Analyzer Analyzer;
        internal int MaxTokens;

        internal Lucene48Analyzer(Analyzer analyzer, int maxTokens)
            : base(PER_FIELD_REUSE_STRATEGY)
        {
            Analyzer = analyzer;
            MaxTokens = maxTokens;
        }

        protected override L48Analysis.TokenStreamComponents CreateComponents(string fieldName, TextReader reader)
        {
            return new L48Analysis.TokenStreamComponents(new Lucene48Tokenizer(this, fieldName, reader));
        }

        /// <summary>Copies a 2.x token into 4.8 attributes.</summary>
        internal static void Copy(Token token, bool first, ICharTermAttribute termAtt, IOffsetAttribute offsetAtt, IPositionIncrementAttribute posIncAtt)
        {
            termAtt.SetEmpty().Append(token.TermText());
            offsetAtt.SetOffset(token.StartOffset(), token.EndOffset());
            // 4.8 rejects a first increment of 0, which 2.x accepted.
            posIncAtt.PositionIncrement = (first && token.GetPositionIncrement() == 0) ? 1 : token.GetPositionIncrement();
        }
    }

    /// <summary>
    /// The 4.8 tokenizer of Lucene48Analyzer: each Reset asks the 2.x analyzer for a new stream.
    /// </summary>
    internal sealed class Lucene48Tokenizer : L48Analysis.Tokenizer
    {
        private readonly Lucene48Analyzer owner;
        private readonly string fieldName;
        private readonly ICharTermAttribute termAtt;
        private readonly IOffsetAttribute offsetAtt;
        private readonly IPositionIncrementAttribute posIncAtt;
        private TokenStream stream;
        private int count;
        private int lastEnd;

        internal Lucene48Tokenizer(Lucene48Analyzer owner, string fieldName, TextReader reader)
            : base(reader)
        {
            this.owner = owner;
            this.fieldName = fieldName;
            termAtt = AddAttribute<ICharTermAttribute>();
            offsetAtt = AddAttribute<IOffsetAttribute>();
            posIncAtt = AddAttribute<IPositionIncrementAttribute>();
        }

        public override void Reset()
        {
            base.Reset();
            stream = owner.Analyzer.TokenStream(fieldName, m_input);
            count = 0;
            lastEnd = 0;
        }

        public override bool IncrementToken()
        {
            ClearAttributes();
            // After MaxTokens tokens the rest of the 2.x stream is left unread. This gives the
            // per-field term limit of 2.x, which Lucene.Net 4.8's IndexWriter does not have. For
            // example, with 10,000 the 10,001st call returns false.
            if (stream == null || count >= owner.MaxTokens)
            {
                return false;
            }
            Token token = stream.Next();
            if (token == null)
            {
                return false;
            }
            Lucene48Analyzer.Copy(token, count == 0, termAtt, offsetAtt, posIncAtt);
            lastEnd = Math.Max(lastEnd, token.EndOffset());
            count++;
            return true;
        }

        public override void End()
        {
            base.End();
            // The final offset is the end of the last token read, not the end of the whole input
            // as Lucene.Net 4.8's own tokenizers report, so text after the last token, such as
            // trailing spaces, is not counted.
            int finalOffset = CorrectOffset(lastEnd);
            offsetAtt.SetOffset(finalOffset, finalOffset);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && stream != null)
            {
                stream.Close();
                stream = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A 4.8 token stream reading an already made 2.x TokenStream (used by the highlighter).
    /// </summary>
    internal sealed class Lucene48TokenStream : L48Analysis.TokenStream
    {
        private TokenStream stream;
        private readonly ICharTermAttribute termAtt;
        private readonly IOffsetAttribute offsetAtt;
        private readonly IPositionIncrementAttribute posIncAtt;
        private bool first = true;

        internal Lucene48TokenStream(TokenStream stream)
        {
            this.stream = stream;
            termAtt = AddAttribute<ICharTermAttribute>();
            offsetAtt = AddAttribute<IOffsetAttribute>();
            posIncAtt = AddAttribute<IPositionIncrementAttribute>();
        }

        public override bool IncrementToken()
        {
            ClearAttributes();
            Token token = stream == null ? null : stream.Next();
            if (token == null)
            {
                return false;
            }
            Lucene48Analyzer.Copy(token, first, termAtt, offsetAtt, posIncAtt);
            first = false;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && stream != null)
            {
                stream.Close();
                stream = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A 2.x TokenStream reading a 4.8 token stream. It ends the 4.8 stream, and disposes it and
    /// its analyzer, when the last token has been read or on Close.
    /// </summary>
    internal sealed class Lucene2TokenStream : TokenStream
    {
        private L48Analysis.Analyzer analyzer;
        private L48Analysis.TokenStream stream;
        private readonly ICharTermAttribute termAtt;
        private readonly IOffsetAttribute offsetAtt;
        private readonly IPositionIncrementAttribute posIncAtt;
        private bool started;

        internal Lucene2TokenStream(L48Analysis.Analyzer analyzer, L48Analysis.TokenStream stream)
        {
            this.analyzer = analyzer;
            this.stream = stream;
            termAtt = stream.AddAttribute<ICharTermAttribute>();
            offsetAtt = stream.AddAttribute<IOffsetAttribute>();
            posIncAtt = stream.AddAttribute<IPositionIncrementAttribute>();
        }

        public override Token Next()
        {
            if (stream == null)
            {
                return null;
            }
            if (!started)
            {
                stream.Reset();
                started = true;
            }
            if (!stream.IncrementToken())
            {
                Close();
                return null;
            }
            Token token = new Token(termAtt.ToString(), offsetAtt.StartOffset, offsetAtt.EndOffset);
            token.SetPositionIncrement(posIncAtt.PositionIncrement);
            return token;
        }

        public override void Close()
        {
            if (stream != null)
            {
                if (started)
                {
                    stream.End();
                }
                stream.Dispose();
                stream = null;
                analyzer.Dispose();
                analyzer = null;
            }
        }
    }
}
