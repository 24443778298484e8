/*
 * Builds the operator list for one OPC variable value type from three fixed groups: equality,
 * ordering and range, and bit tests.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    public partial class OpcClientEventDetailViewModel
    {
        /// <summary>
        /// The conditions a variable of the type can be tested with: numbers compare and fall in
        /// ranges (whole numbers also test bits), text compares and matches, a bit only compares.
        /// </summary>
        private static IEnumerable<ConditionData.ConditionOperators> GetOperators(VariableValueTypes valueType)
        {
            var compare = new[]
            {
                ConditionData.ConditionOperators.Equal, ConditionData.ConditionOperators.NotEqual,
            };
            var order = new[]
            {
                ConditionData.ConditionOperators.GreaterThan, ConditionData.ConditionOperators.GreaterOrEqual,
                ConditionData.ConditionOperators.LessThan, ConditionData.ConditionOperators.LessOrEqual,
                ConditionData.ConditionOperators.InsideRange, ConditionData.ConditionOperators.OutsideRange,
            };
            var bits = new[] { ConditionData.ConditionOperators.AllBitsSet, ConditionData.ConditionOperators.AnyBitsSet };
            var result = new List<ConditionData.ConditionOperators>();
            // Bit gives 2 operators, String 4, Float 8 (2 + 6) and Integer 10 (2 + 6 + 2). Any
            // other type gives an empty list.
            switch (valueType)
            {
                case VariableValueTypes.Bit:
                    result.AddRange(compare);
                    break;
                case VariableValueTypes.String:
                    result.AddRange(compare);
                    result.Add(ConditionData.ConditionOperators.Contains);
                    result.Add(ConditionData.ConditionOperators.Matches);
                    break;
                case VariableValueTypes.Float:
                    result.AddRange(compare);
                    result.AddRange(order);
                    break;
                case VariableValueTypes.Integer:
                    result.AddRange(compare);
                    result.AddRange(order);
                    result.AddRange(bits);
                    break;
            }
            // A new list is built on every call, in the order the groups were added.
            return result;
        }
    }
}
