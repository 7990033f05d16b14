/*
 * Builds the SQL control structures offered as choices. Each key is the integer value of a
 * SqlStructures member written as a string, and each value is its caption; None maps to an empty
 * caption. On a HANA connection only the two CASE styles are offered. IF and IF / ELSE appear only
 * for other connections.
 */
using System;
using System.Collections.Generic;
using static SBO.QuariFen.Addon;
using Shared.Model;

namespace Shared.Control
{
    public class ConfigurationCommonSqlController
    {
        public Dictionary<string, string> GetCommonSql()
        {
            Dictionary<string, string> result;
            if (IsHanaConnection)
            {
                result = new Dictionary<string, string>
                {
                    {Convert.ToInt32(SqlStructures.None).ToString(), string.Empty},
                    {Convert.ToInt32(SqlStructures.CaseSimple).ToString(), "SELECT CASE (Style 1)"},
                    {Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(), "SELECT CASE (Style 2)"}
                    
                };
            }
            else
            {
                result = new Dictionary<string, string>
                {
                    {Convert.ToInt32(SqlStructures.None).ToString(), string.Empty},
                    {Convert.ToInt32(SqlStructures.If).ToString(), "IF"},
                    {Convert.ToInt32(SqlStructures.IfElse).ToString(), "IF / ELSE"},
                    {Convert.ToInt32(SqlStructures.CaseSimple).ToString(), "SELECT CASE (Style 1)"},
                    {Convert.ToInt32(SqlStructures.CaseAdvanced).ToString(), "SELECT CASE (Style 2)"}
                    
                };                
            }
            return result;

        }
    }
}
