namespace Math.Equations
{
    /// <summary>
    /// equatiations struct, with math
    /// </summary>
    public struct Equation
    {
        string s_equationLine;
        int m_answer;
        
        /// <summary>
        /// Constructor for crearing equation line
        /// </summary>
        public Equation (string equation, int answer)
        {
            this.s_equationLine = equation;
            this.m_answer = answer;
        }
        /// <summary>
        /// Get the Equation Line
        /// </summary>
        public string EquationLine
        {
            get
            {
                return s_equationLine;
            }
        }
        /// <summary>
        /// Answer for this equation
        /// </summary>
        public int Answer
        {
            get
            {
                return m_answer;
            }
        }       
    }
}
