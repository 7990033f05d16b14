/*
 * Function-call node: evaluates each argument expression in order, then asks NodeRoot to run the
 * named function with the resulting Values and returns its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class FunctionCallExpression : RootExpression
    {
        #region Constructors

        public FunctionCallExpression(NodeRoot nodeRoot, string id, List<RootExpression> parms)
            : base(nodeRoot)
        {
            _id = id;
            _parms = parms;
        }

        #endregion

        #region Private members

        private readonly string _id;
        private readonly List<RootExpression> _parms;

        #endregion

        #region Overrides

        public override Value GetValue()
        {
            var evaluatedParams = new List<Value>(_parms.Count);
            // Select is lazy, so the arguments are evaluated one at a time; the first null stops
            // evaluation, skips the call and returns null.
            foreach (Value v in _parms.Select(e => e.GetValue()))
            {
                if (v == null)
                {
                    return null;
                }
                evaluatedParams.Add(v);
            }

            Value ret = NodeRoot.GetValueOfFcall(_id, evaluatedParams);
            // A null returned by the function itself is not passed on; it is thrown as an error
            // that names the function.
            if (ret == null)
            {
                throw new Exception(string.Format("FunctionCall retuned null: {0}, did you send invalid parameters or used a function that does not exist?", _id));
            }
            return ret;
        }

        #endregion
    }
}
