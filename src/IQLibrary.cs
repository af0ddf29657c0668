/*
 * IQTest holds a serialized question text, integer answer and picture, and converts to an
 * Equation. IQLibrary keeps a static list of tests and hands them out without repeats until all
 * are used. SetTests replaces the list, AddTest appends to it, GetFreeTest returns the first
 * unused test and marks it, and Reset forgets which tests were used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class IQTest
{
    [TextArea]
    [SerializeField]
    private string _text;

    [SerializeField]
    private int _answer;

    [SerializeField]
    private Texture2D _picture;

    public IQTest(string text, int answer, Texture2D picture)
    {
        this.text = text;
        this.answer = answer;
        this.picture = picture;
    }

    public string text
    {
        get
        {
            return _text;
        }

        private set
        {
            _text = value;
        }
    }

    public int answer
    {
        get
        {
            return _answer;
        }

        private set
        {
            _answer = value;
        }
    }

    public Texture2D picture
    {
        get
        {
            return _picture;
        }

        private set
        {
            _picture = value;
        }
    }

    public Math.Equations.Equation ToEquation()
    {
        // Only the text and answer are carried into the Equation; the picture is dropped.
        return new Math.Equations.Equation(text, answer);
    }
}

public class IQLibrary
{
    static List<IQTest> allTests;
    /// <summary>
    /// IQTest does not override Equals, so used tests are matched by reference.
    /// </summary>
    static HashSet<IQTest> usedTests = new HashSet<IQTest>();

    /// <summary>
    /// usedTests is kept, so instances already handed out stay marked if they are passed in again.
    /// </summary>
    public static void SetTests(IQTest[] tests)
    {
        allTests = tests.ToList();
    }

    /// <summary>
    /// Add test to exciting test list
    /// </summary>
    /// <param name="tests"></param>
    public static void AddTest(IQTest[] tests)
    {
        if (allTests == null)
        {
            allTests = new List<IQTest>();
        }

        allTests.AddRange(tests.ToList());
    }

    /// <summary>
    /// Return isn't used test
    /// </summary>
    /// <returns></returns>
    public static IQTest GetFreeTest()
    {
        // Returns null until tests are set, or when the list is empty.
        if (allTests == null || allTests.Count == 0)
            return null;

        for (int i = 0; i < allTests.Count; i++)
        {
            if (!usedTests.Contains(allTests[i]))
            {
                usedTests.Add(allTests[i]);
                _onGetFreeTest(allTests[i]);
                return allTests[i];
            }
        }

        // Once every test is used, a random one is returned and repeats are possible; with 4
        // tests, the fifth call may return any of them.
        int ind = Random.Range(0, allTests.Count);
        _onGetFreeTest(allTests[ind]);
        return allTests[ind];
    }

    private static void _onGetFreeTest(IQTest test)
    {
    }

    public static void Reset()
    {
        // After a reset, tests are handed out from the start of the list again.
        usedTests = new HashSet<IQTest>();
    }
}
