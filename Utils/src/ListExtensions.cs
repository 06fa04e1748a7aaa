/*
 * Extension helpers for List<T>: cloning items through ICloneable, checking whether two lists hold
 * equal content with or without regard to order, and element-wise arithmetic on lists of doubles.
 * SquareItems, SquareRootItems and MultiplyItems build new lists and leave their input unchanged,
 * while AddItems changes its first list in place. No state is shared between calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
//
namespace Utils
{
    public static class ListExtensions
    {
        /// <summary>
        /// A null item throws, because Clone is called on each item.
        /// </summary>
        public static List<T> Clone<T>(this List<T> listToClone) where T : ICloneable
        {
            // A deep copy only as far as each item's Clone goes.
            return listToClone.Select(item => (T)item.Clone()).ToList();            
        }
        //
        public static bool ContentMatchesNotConsideringOrder<T>(List<T> list_a, List<T> list_b)
        {
            // Stays false when the counts differ; two empty lists skip the loop and match.
            bool condition_satisfied = false;
            //
            if (list_a.Count == list_b.Count)
            {                
                // Each matched item is removed from the copy, so duplicates must appear equally
                // often in both lists; for example [1,1,2] does not match [1,2,2].
                var list_b_copy = new List<T>(list_b);
                //
                condition_satisfied = true;
                //
                for (int i=0; condition_satisfied && i < list_a.Count; i++)
                {
                    bool found_item = false;
                    //
                    for (int j=0; (!found_item) && (j<list_b_copy.Count); j++)
                    {
                        // Equals is called on the item from list_a, so a null item in list_a
                        // throws.
                        var item_a = list_a[i];
						var item_b = list_b_copy[j];
						//
						if (item_a.Equals(item_b))
						{	
                            found_item = true;                            
                            // Removing at j is safe here because found_item now ends the inner
                            // loop, so the shifted indexes are never visited.
                            list_b_copy.RemoveAt(j);                            
						}
                    }
                    //
                    if (!found_item)
                        condition_satisfied = false;
                }
            }
            //
            return(condition_satisfied);
        }
        //
        public static bool ContentMatchesInOrder<T>(this List<T> list_a, List<T> list_b)
        {
            // Items are compared at the same index and the loop stops at the first mismatch, so
            // [1,2] against [2,1] gives false.
            bool condition_satisfied = false;
            //
            if (list_a.Count == list_b.Count)
            {
                condition_satisfied = true;
                //
                for (int i=0; condition_satisfied && i < list_a.Count; i++)
                {
                    var item_a = list_a[i];
                    var item_b = list_b[i];
                    //
                    condition_satisfied = item_a.Equals(item_b);                    
                }
            }
            //
            return(condition_satisfied);
        }
        //
        public static List<double> SquareItems(this List<double> original)
        {
            // Squares into a new list, so [-3, 2] gives [9, 4] while the original keeps its
            // values.
            var squared_list = new List<double>();
            //
            foreach (var item in original)
                squared_list.Add(item*item);

            return (squared_list);
        }
        //
        public static List<double> SquareRootItems(this List<double> original)
        {
            var squared_list = new List<double>();

            // Negative items give NaN.
            foreach (var item in original)
                squared_list.Add(Math.Sqrt(item));

            return (squared_list);
        }
        //
        public static List<double> MultiplyItems(this List<double> original, double factor)
        {
            var multiplied_list = new List<double>();

            foreach (var item in original)
                multiplied_list.Add(item * factor);

            return (multiplied_list);
        }
        //
        public static bool AddItems(this List<double> accum, List<double> new_data)
        {
            // When the lengths differ, accum is left unchanged and false is returned; otherwise
            // accum [1,2] with new_data [3,4] becomes [4,6] and true is returned.
            var success = false;
            //
            if (accum.Count == new_data.Count)
            {
                for (int i = 0; i < accum.Count; i++ )
                    accum[i] += new_data[i];

                success = true;
            }

            return success;
        }
    }
}
