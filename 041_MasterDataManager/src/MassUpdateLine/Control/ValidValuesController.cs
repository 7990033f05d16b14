/*
 * Lists the mass line update actions on offer, each keyed by its enum's integer value as a string
 * and labelled with translated text; only closing lines is offered.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.MassUpdateLine.Model;

namespace MasterDataManager.MassUpdateLine.Control
{
    public class ValidValuesController
    {
        public Dictionary<string, string> GetValidMasslineUpdateActions()
        {
            return new Dictionary<string, string>
            {
                { Convert.ToInt32(MassLineUpdateActions.CloseLines).ToString(), Translation.CloseLines }
            };
        }
    }
}
