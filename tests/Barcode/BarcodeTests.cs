/*
 * Reaches internal types of the library through reflection, creating them with their non-public
 * constructors and calling their methods by name, to check the orientation marks a matrix sets
 * after Init and how RemoveParallelEntry shifts two parallel arrays.
 */
using System;
using System.Reflection;
using Xunit;

namespace Tests.Barcode
{
    public class BarcodeTests
    {
        private static readonly Assembly Library = typeof(TALREREX.AztecPC.Aztec).Assembly;

        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException when the method is overloaded,
        /// and an exception thrown inside the called method arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);

        [Theory]
        [InlineData("Aztec.AztecMatrix")]
        [InlineData("App.QrMatrix")]
        public void The_orientation_marks_set_three_cells_at_each_corner(string type)
        {
            // Passing true lets Activator use a non-public parameterless constructor.
            object matrix = Activator.CreateInstance(Library.GetType(type), true);
            Call(matrix, "Init", 15, 15, true);
            Func<int, int, int> at = (x, y) => (int)Call(matrix, "getValueAt", x, y);

            // A compact symbol's marks lie on ring 5: each corner, then its two neighbours on the ring.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0, 0, 1, 0, 0, 0, 0 }, new[]
            {
                at(-5, -5), at(-4, -5), at(-5, -4),
                at(5, -5), at(5, -4), at(4, -5),
                at(5, 5), at(5, 4), at(4, 5),
                at(-5, 5), at(-5, 4), at(-4, 5),
            });
        }

        [Fact]
        public void RemoveParallelEntry_removes_the_entry_at_the_index_from_both_arrays()
        {
            object flags = Activator.CreateInstance(Library.GetType("App.Flags.FlagSet"), true);
            int[] values = { 10, 11, 12, 13 };
            int[] parallel = { 20, 21, 22, 23 };

            Call(flags, "RemoveParallelEntry", values, parallel, 1, 4);

            // Entries after index 1 each move one place down; the last slot of each array is left
            // unchecked.
            Assert.Equal(new[] { 10, 12, 13 }, new[] { values[0], values[1], values[2] });
            Assert.Equal(new[] { 20, 22, 23 }, new[] { parallel[0], parallel[1], parallel[2] });
        }
    }
}
