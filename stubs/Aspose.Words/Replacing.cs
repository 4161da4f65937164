// Stand-in for Aspose.Words.Replacing (a paid library): the callback interface of Range.Replace
// and its arguments, only the members YDWord.cs calls.
namespace Aspose.Words.Replacing
{
    public enum ReplaceAction { Replace, Skip }

    public interface IReplacingCallback
    {
        ReplaceAction Replacing(ReplacingArgs args);
    }

    public class ReplacingArgs
    {
        internal ReplacingArgs(Node matchNode)
        {
            MatchNode = matchNode;
            Replacement = "";
        }

        /// <summary>The run that holds the whole match.</summary>
        public Node MatchNode { get; private set; }

        /// <summary>What replaces the match on ReplaceAction.Replace; "" (deleting it) unless set.</summary>
        public string Replacement { internal get; set; }
    }
}
