/*
 * Implements the align, center and distribute commands for a group of selected chart objects,
 * moving each object along one axis. UpdateCommandUI enables a command only when enough objects
 * are selected and each of them resolves to an IPositionable whose location attribute validates.
 * ExecuteProtected maps the command ID to one of four execute methods and passes it a
 * HorizontalStrategy or VerticalStrategy plus an undo text ID. The strategy decides which axis is
 * read and written, so each execute method works with a single coordinate and size. Each execute
 * method first gathers the usable objects and computes a target, then moves the objects in a
 * second pass and sets the undo text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Handles commands of the graphical commands family.
    /// </summary>
    internal sealed class GraphicalCommands : FunctionChartsCommandTarget
    {
        #region private constructor

        /// <summary>
        /// Hide constructor
        /// </summary>
        private GraphicalCommands()
        {
        }

        #endregion
        #region CommandTarget Members

        /// <inheritdoc />
        public override bool IsResponsible(ICommand command)
        {
            // Accepts every command; ExecuteProtected turns an unknown ID into a Disabled result.
            return true;
        }

        #endregion

        #region FunctionChartsCommandTarget Members

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Updating this function would be quite a bit of work and we've decided that we can just live with the high complexity.")]
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // The command starts disabled, so every early return below leaves it greyed out, while
            // true still reports that the UI state was handled.
            updateUi.Enabled = false;
            // Aligning and centering need two objects; both distribute commands raise the minimum
            // to three.
            int minCount = 2;
            switch (command.CommandID)
            {
                case "FunctionCharts.DistributeHorizontally":
                case "FunctionCharts.DistributeVertically":
                    minCount = 3;
                    break;
            }

            // A null list counts the same as too few objects.
            if (command.CommandObjects == null || command.CommandObjects.Count < minCount)
            {
                // enable only when enough objects are selected.
                return true;
            }

            foreach (object o in command.CommandObjects)
            {
                // ValidateValue is called with null as the new value for the location attribute,
                // and any non-OK result, or an object with no IPositionable service, disables the
                // whole command.
                IPositionable positionable = Tools.GetService<IPositionable>(o);
                if (positionable == null
                    || !positionable.DomainObject.ValidateValue(positionable.LocationAttribute, null).IsOK)
                {
                    // not all selected objects can be moved, so we disable.
                    return true;
                }
            }

            // command can be executed if enough objects are selected.
            updateUi.Enabled = true;
            return true;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Updating this function would be quite a bit of work and we've decided that we can just live with the high complexity.")]
        protected override CommandResult ExecuteProtected(ICommand command)
        {
            // The "Front" handlers (left, top) align to the smallest coordinate, and the "Back"
            // handlers (right, bottom) align to the largest far edge; the strategy only picks the
            // axis.
            switch (command.CommandID)
            {
                case "FunctionCharts.AlignLeft":
                    return AlignFront_Execute(command, new HorizontalStrategy(), "UndoLeft");
                case "FunctionCharts.AlignRight":
                    return AlignBack_Execute(command, new HorizontalStrategy(), "UndoRight");
                case "FunctionCharts.AlignTop":
                    return AlignFront_Execute(command, new VerticalStrategy(), "UndoTop");
                case "FunctionCharts.AlignBottom":
                    return AlignBack_Execute(command, new VerticalStrategy(), "UndoBottom");
                case "FunctionCharts.CenterHorizontally":
                    return Center_Execute(command, new HorizontalStrategy(), "UndoCenterHoriz");
                case "FunctionCharts.CenterVertically":
                    return Center_Execute(command, new VerticalStrategy(), "UndoCenterVert");
                case "FunctionCharts.DistributeHorizontally":
                    return Distribute_Execute(command, new HorizontalStrategy(), "UndoDistributeHoriz");
                case "FunctionCharts.DistributeVertically":
                    return Distribute_Execute(command, new VerticalStrategy(), "UndoDistributeVert");
                default:
                    // Any command ID not listed here is reported as Disabled instead of being
                    // executed.
                    return new CommandResult(CommandReturnCodes.Disabled);
            }
        }

        #endregion

        #region calculation functions

        /// <summary>
        /// Capuslates location and size calculations
        /// </summary>
        private abstract class CoordinateStrategy : System.Collections.Generic.IComparer<IPositionable>
        {
            #region pubic interface

            /// <summary>
            /// Get the corresponding, effective location
            /// </summary>
            /// <param name="obj">The object to access</param>
            /// <returns>the coordinate</returns>
            public abstract int GetLocation(IPositionable obj);

            /// <summary>
            /// Sets a location
            /// </summary>
            /// <param name="obj">The object to access</param>
            /// <param name="value">The value to set</param>
            public abstract void SetLocation(IPositionable obj, int value);

            /// <summary>
            /// Get the corresponding, effective size
            /// </summary>
            /// <param name="obj">The object to access</param>
            /// <returns>the size</returns>
            public abstract int GetSize(IPositionable obj);

            #endregion

            #region IComparer<T> Members

            /// <summary>
            /// Compare two objects
            /// </summary>
            /// <param name="x">First object</param>
            /// <param name="y">Second object</param>
            /// <returns>x - y </returns>
            public abstract int Compare(IPositionable x, IPositionable y);

            #endregion
        }

        /// <summary>
        /// Concrete sub-class of CoordinateStrategy
        /// </summary>
        private sealed class HorizontalStrategy : CoordinateStrategy
        {
            /// <inheritdoc />
            public override int GetLocation(IPositionable obj)
            {
                // Works with the effective location from PositionHelper, and the matching
                // SetLocation reads this same effective value for the axis it keeps.
                return PositionHelper.GetEffectiveLocation(obj).X;
            }

            /// <inheritdoc />
            public override void SetLocation(IPositionable obj, int value)
            {
                // Only X is replaced; Y is read back from the effective location, so the object
                // stays at its current height.
                PositionHelper.SetLocation(obj, new Point(value, PositionHelper.GetEffectiveLocation(obj).Y));
            }

            /// <inheritdoc />
            public override int GetSize(IPositionable obj)
            {
                // The size used for far edges and spacing is the effective width.
                return PositionHelper.GetEffectiveSize(obj).Width;
            }

            /// <inheritdoc />
            public override int Compare(IPositionable x, IPositionable y)
            {
                // Adds twice the left edge to the width, which gives twice the center, so objects
                // are ordered by midpoint without a division. Example: x at 10 with width 20
                // (center 20) against y at 15 with width 4 (center 17) gives 2*(10-15)+20-4 = 6,
                // so x sorts after y.
                return 2 * (PositionHelper.GetEffectiveLocation(x).X - PositionHelper.GetEffectiveLocation(y).X)
                    + PositionHelper.GetEffectiveSize(x).Width - PositionHelper.GetEffectiveSize(y).Width;
            }
        }

        /// <summary>
        /// Concrete sub-class of CoordinateStrategy
        /// </summary>
        private sealed class VerticalStrategy : CoordinateStrategy
        {
            /// <inheritdoc />
            public override int GetLocation(IPositionable obj)
            {
                // Same as the horizontal strategy, applied to the Y coordinate.
                return PositionHelper.GetEffectiveLocation(obj).Y;
            }

            /// <inheritdoc />
            public override void SetLocation(IPositionable obj, int value)
            {
                // Only Y is replaced; X is kept at its effective value.
                PositionHelper.SetLocation(obj, new Point(PositionHelper.GetEffectiveLocation(obj).X, value));
            }

            /// <inheritdoc />
            public override int GetSize(IPositionable obj)
            {
                // The size used along this axis is the effective height.
                return PositionHelper.GetEffectiveSize(obj).Height;
            }

            /// <inheritdoc />
            public override int Compare(IPositionable x, IPositionable y)
            {
                // Orders objects by vertical midpoint, computed as twice the top edge plus the
                // height, the same way as the horizontal comparer.
                return 2 * (PositionHelper.GetEffectiveLocation(x).Y - PositionHelper.GetEffectiveLocation(y).Y)
                    + PositionHelper.GetEffectiveSize(x).Height - PositionHelper.GetEffectiveSize(y).Height;
            }
        }
        #endregion

        #region execution functions

        /// <summary>
        /// Executes an align-front command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strategy">the strategy to apply</param>
        /// <param name="undoTextId">Undo message id</param>
        /// <returns>The Execution result</returns>
        private static CommandResult AlignFront_Execute(ICommand command, CoordinateStrategy strategy, string undoTextId)
        {
            // With no command objects nothing moves, but the undo text is still set and OK is
            // returned.
            if (command.CommandObjects != null)
            {
                List<IPositionable> positionables = new List<IPositionable>(command.CommandObjects.Count);
                // Starting at Int32.MaxValue makes the first accepted location the minimum.
                int minLocation = Int32.MaxValue;
                foreach (object o in command.CommandObjects)
                {
                    IPositionable positionable = Tools.GetService<IPositionable>(o);
                    int location = strategy.GetLocation(positionable);
                    // Objects with a negative location are left out, so they neither lower the
                    // minimum nor get moved.
                    if (location >= 0)
                    {
                        positionables.Add(positionable);
                        minLocation = Math.Min(minLocation, location);
                    }
                }

                // iterate once again and align.
                foreach (IPositionable positionable in positionables)
                {
                    // Every accepted object takes the smallest coordinate. Example: left edges at
                    // 30, 10 and 50 all become 10.
                    strategy.SetLocation(positionable, minLocation);
                }
            }

            // The undo text is set even when no object was moved.
            SetUndoText(command, UndoText.GetString(undoTextId));
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Executes an align-back command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strategy">the strategy to apply</param>
        /// <param name="undoTextId">Undo message id</param>
        /// <returns>The Execution result</returns>
        private static CommandResult AlignBack_Execute(ICommand command, CoordinateStrategy strategy, string undoTextId)
        {
            if (command.CommandObjects != null)
            {
                List<IPositionable> positionables = new List<IPositionable>(command.CommandObjects.Count);
                // Starting at 0 is enough, because only objects with non-negative location and
                // size are counted, so every far edge taken in is at least 0.
                int maxLocation = 0;
                foreach (object o in command.CommandObjects)
                {
                    IPositionable positionable = Tools.GetService<IPositionable>(o);
                    int location = strategy.GetLocation(positionable);
                    int size = strategy.GetSize(positionable);
                    if (location >= 0 && size >= 0)
                    {
                        positionables.Add(positionable);
                        // The far edge is location plus size, and the largest of these becomes the
                        // common end line.
                        maxLocation = Math.Max(maxLocation, location + size);
                    }
                }

                // iterate once again and align.
                foreach (IPositionable positionable in positionables)
                {
                    // Each object is shifted so that its own far edge lands on the common one.
                    // Example: A at 10 with size 20 (edge 30) and B at 40 with size 5 (edge 45)
                    // give 45, so A moves to 25 and B stays at 40.
                    strategy.SetLocation(positionable, maxLocation - strategy.GetSize(positionable));
                }
            }

            SetUndoText(command, UndoText.GetString(undoTextId));
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Executes an center command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strategy">the strategy to apply</param>
        /// <param name="undoTextId">Undo message id</param>
        /// <returns>The Execution result</returns>
        private static CommandResult Center_Execute(ICommand command, CoordinateStrategy strategy, string undoTextId)
        {
            if (command.CommandObjects != null)
            {
                List<IPositionable> positionables = new List<IPositionable>(command.CommandObjects.Count);
                int sum = 0;
                foreach (object o in command.CommandObjects)
                {
                    IPositionable positionable = Tools.GetService<IPositionable>(o);
                    // Objects with a negative location or size are skipped and do not affect the
                    // average.
                    int location = strategy.GetLocation(positionable);
                    int size = strategy.GetSize(positionable);
                    if (location >= 0 && size >= 0)
                    {
                        positionables.Add(positionable);
                        // Adds twice each center (2*location+size) so the values stay integers.
                        // Example: objects at 0 and 20, both of size 10, add 10 and 50.
                        sum += 2 * location + size ;
                    }
                }

                // Guards the division when no object was accepted.
                if (positionables.Count > 0)
                {
                    // Integer division gives twice the average center; in the example, 60/2 = 30,
                    // which is a center of 15.
                    sum /= positionables.Count;
                    // iterate once again and align.
                    foreach (IPositionable positionable in positionables)
                    {
                        // Each object is placed so that its own center sits on the average. In the
                        // example, both objects get (30-10)/2 = 10 and span 10..20.
                        strategy.SetLocation(positionable, (sum - strategy.GetSize(positionable)) / 2);
                    }
                }
            }

            SetUndoText(command, UndoText.GetString(undoTextId));
            return new CommandResult(CommandReturnCodes.OK);
        }

        /// <summary>
        /// Executes a distribute command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="strategy">the strategy to apply</param>
        /// <param name="undoTextId">Undo message id</param>
        /// <returns>The Execution result</returns>
        private static CommandResult Distribute_Execute(ICommand command, CoordinateStrategy strategy, string undoTextId)
        {
            if (command.CommandObjects != null)
            {
                List<IPositionable> positionables = new List<IPositionable>(command.CommandObjects.Count);
                int sum = 0;
                int minLocation = Int32.MaxValue;
                int maxLocation = 0;
                foreach (object o in command.CommandObjects)
                {
                    IPositionable positionable = Tools.GetService<IPositionable>(o);
                    // Only objects with a non-negative location and size take part, and they are
                    // the only ones that set the span and the total size.
                    int location = strategy.GetLocation(positionable);
                    int size = strategy.GetSize(positionable);
                    if (location >= 0 && size >= 0)
                    {
                        // we have to sort out left or right objects first.
                        int index = positionables.BinarySearch(positionable, strategy);
                        // BinarySearch, with the strategy as comparer, returns either the index of
                        // an equal midpoint or the complement of the insertion point; inserting at
                        // the resulting index keeps the list sorted by midpoint as it grows.
                        if (index < 0)
                        {
                            // bitwise complement
                            index = ~index;
                        }
                        positionables.Insert(index, positionable);
                        // sum is the total size of the objects, and min/max are the outer edges of
                        // the whole group, which stay fixed.
                        sum += size;
                        minLocation = Math.Min(minLocation, location);
                        maxLocation = Math.Max(maxLocation, location + size);
                    }
                }

                // count is the number of gaps between neighbouring objects; with fewer than two
                // objects nothing is moved.
                int count = positionables.Count - 1;
                if (count >= 1)
                {
                    // spacing is the free space in the span that is shared among the gaps.
                    int spacing = maxLocation - minLocation - sum;
                    int newLocation = minLocation;
                    for (int i = 0; i <= count; i++)
                    {
                        // newLocation is minLocation plus the sizes of all earlier objects, and
                        // spacing*i/count adds i gap shares; multiplying before dividing keeps
                        // rounding from adding up. Example: span 0..100 with sizes 10, 20, 10
                        // gives spacing 60 and count 2, placing the objects at 0, 10+30 = 40 and
                        // 30+60 = 90, so the last one ends at 100.
                        int c = newLocation + spacing * i / count;
                        int size = strategy.GetSize(positionables[i]);

                        // IMPORTANT: these verifications are required in order to ensure that all objects were previously within the total span
                        c = Math.Max(c, minLocation);
                        // Example: if objects overlap, the sizes add up to more than the span,
                        // spacing becomes negative and c could drop below minLocation; the first
                        // clamp then holds it there.
                        c = Math.Min(c, maxLocation - size);

                        strategy.SetLocation(positionables[i], c);
                        // Adds the size of the object just placed, so the next object starts after
                        // it before its gap share is added.
                        newLocation += size;
                    }
                }
            }

            // The undo text is set even when nothing was distributed.
            SetUndoText(command, UndoText.GetString(undoTextId));
            return new CommandResult(CommandReturnCodes.OK);
        }

        #endregion
    }
}
