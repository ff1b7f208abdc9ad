// Stands in for the tournament platform SDK's server side: what the platform received in this
// session, kept for the host (the Player prints it, the tests read it).
using System.Collections.Generic;
using System.Text;

public class SessionRecord
{
    public readonly List<string> Calls = new List<string>();
    public int LastScore;
    public readonly Dictionary<string, int> Fields = new Dictionary<string, int>();
    public readonly List<SessionResult> SubmittedResults = new List<SessionResult>();
    // Each result as JSON at the moment it was submitted.
    public readonly List<string> SubmittedJson = new List<string>();
    public int PauseCount;
    public int ResumeCount;
    public int QuitCount;

    public SessionResult LastResult { get { return SubmittedResults.Count > 0 ? SubmittedResults[SubmittedResults.Count - 1] : null; } }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendLine("last score: " + LastScore);
        foreach (var f in Fields) sb.AppendLine("field " + f.Key + ": " + f.Value);
        sb.AppendLine("pauses: " + PauseCount + ", resumes: " + ResumeCount + ", quits: " + QuitCount);
        sb.Append("submitted: " + (SubmittedJson.Count > 0 ? SubmittedJson[SubmittedJson.Count - 1] : "none"));
        if (SubmittedJson.Count > 1) sb.Append(" (" + SubmittedJson.Count + " results)");
        return sb.ToString();
    }
}
