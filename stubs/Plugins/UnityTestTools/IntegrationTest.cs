// Stand-in for Unity Test Tools' IntegrationTest: the calls by which an integration test scene
// reports its outcome, recorded in Results for the test runner to read.
using System.Collections.Generic;
using UnityEngine;

public static class IntegrationTest
{
    public class Result
    {
        /// <summary>The reporting test's GameObject (null when none was given).</summary>
        public GameObject Test;
        /// <summary>The script whose code reported a pass given without its object.</summary>
        public System.Type Reporter;
        public bool Passed;
        public string Message;
    }

    public static readonly List<Result> Results = new List<Result>();

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static void Pass()
    {
        // given without its object: the script whose code reported (a handler written inside it belongs to its outermost class)
        System.Type reporter = new System.Diagnostics.StackFrame(1).GetMethod().DeclaringType;
        while (reporter.DeclaringType != null)
            reporter = reporter.DeclaringType;
        Results.Add(new Result { Reporter = reporter, Passed = true });
    }

    public static void Pass(GameObject go)
    {
        Record(go, true, null);
    }

    public static void Fail(GameObject go)
    {
        Record(go, false, null);
    }

    public static void Fail(GameObject go, string reason)
    {
        Record(go, false, reason);
    }

    private static void Record(GameObject go, bool passed, string message)
    {
        Results.Add(new Result { Test = go, Passed = passed, Message = message });
    }
}
