using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Setup.Sia.Engine.Prod;

namespace Siemens.Automation.Setup
{
    /// <summary>
    /// The state icon of a tree node or grid row; the names are the image keys.
    /// </summary>
    public enum NodeIconMode
    {
        None,
        Install,
        Installed,
        NotInstalled,
        Info,
        Repair,
        Uninstall,
        AddLanguage,
        Mixed,
        ModInstall,
        ModInstalled,
        ModRemove,
        ModNotComplete,
        ModLocked,
        NoInstall,
        AlreadyInstalled,
        Update,
        Lowerversion,
        HigherVersion,
        Folder,
        Error,
        DeInstall,
        DeInstallRecursive
    }

    /// <summary>
    /// The check box (or radio button) of a tree node; the names are the state image keys.
    /// </summary>
    public enum NodeCheckMode
    {
        None,
        CheckTrue,
        CheckFalse,
        CheckMixed,
        CheckCantCheck,
        CheckCantBeUnchecked,
        CheckMixedCantBeUnchecked,
        RadioCheckedTrue,
        RadioCheckedFalse,
        RadioCheckedTrueCantBeUnchecked,
        RadioCheckedFalseCantBeUnchecked
    }

    /// <summary>
    /// Turns the states and requests of the engine's items into the icons of the product tree.
    /// </summary>
    public static class TreeLogic
    {
        public static string GetStateImageKey(SelectionAction action)
        {
            switch (action)
            {
                case SelectionAction.Install:
                case SelectionAction.Require:
                    return NodeIconMode.Install.ToString();
                case SelectionAction.Repair:
                    return NodeIconMode.Update.ToString();
                case SelectionAction.Uninstall:
                    return NodeIconMode.DeInstall.ToString();
                case SelectionAction.ARP_Uninstall:
                    return NodeIconMode.DeInstallRecursive.ToString();
                default:
                    return NodeIconMode.NoInstall.ToString();
            }
        }

        public static string GetStateImageKey(InstallState state)
        {
            switch (state)
            {
                case InstallState.Installed:
                    return NodeIconMode.AlreadyInstalled.ToString();
                case InstallState.Older:
                    return NodeIconMode.Lowerversion.ToString();
                case InstallState.Newer:
                    return NodeIconMode.HigherVersion.ToString();
                case InstallState.Incomplete:
                    return NodeIconMode.Error.ToString();
                default:
                    return NodeIconMode.NotInstalled.ToString();
            }
        }

        /// <summary>
        /// The icon of a node from the features it stands for: what will be done with them, or
        /// else what is installed of them.
        /// </summary>
        public static string GetStateImageKeySum(List<ProductFeature> features)
        {
            if (features == null || features.Count == 0)
            {
                return NodeIconMode.None.ToString();
            }
            List<SelectionAction> actions = features.Select(f => f.Action).ToList();
            NodeIconMode mode;
            if (actions.Contains(SelectionAction.Install))
            {
                // features already on the machine that only get more languages
                mode = features[0].IsInstalled ? NodeIconMode.AddLanguage : NodeIconMode.Install;
            }
            else if (actions.Contains(SelectionAction.Uninstall) || actions.Contains(SelectionAction.ARP_Uninstall))
            {
                mode = NodeIconMode.Uninstall;
            }
            else if (actions.Contains(SelectionAction.Repair))
            {
                mode = NodeIconMode.Repair;
            }
            else if (features[0].IsFolderFeature)
            {
                mode = NodeIconMode.Mixed;
            }
            else if (features.All(f => f.IsInstalled))
            {
                mode = NodeIconMode.Installed;
            }
            else if (features.Any(f => f.IsInstalled))
            {
                mode = NodeIconMode.Info;
            }
            else
            {
                mode = NodeIconMode.NotInstalled;
            }
            return mode.ToString();
        }

        /// <summary>
        /// The check box of a node: checked when its features stay or get installed, mixed when
        /// only part of the features below do, locked when the features cannot be changed.
        /// </summary>
        public static string GetCheckImageKeySum(List<ProductFeature> features)
        {
            if (features == null || features.Count == 0)
            {
                return NodeCheckMode.None.ToString();
            }
            bool locked = features.Any(f => f.IsLocked);
            bool selected = features.Any(f => f.IntendsToBeInstalled());
            List<ProductFeature> below = new List<ProductFeature>();
            foreach (ProductFeature feature in features)
            {
                AddDescendants(feature, below);
            }
            bool mixed = below.Any(f => f.IntendsToBeInstalled() != selected);
            NodeCheckMode mode;
            if (mixed)
            {
                mode = locked ? NodeCheckMode.CheckMixedCantBeUnchecked : NodeCheckMode.CheckMixed;
            }
            else if (selected)
            {
                mode = locked ? NodeCheckMode.CheckCantBeUnchecked : NodeCheckMode.CheckTrue;
            }
            else
            {
                mode = locked ? NodeCheckMode.CheckCantCheck : NodeCheckMode.CheckFalse;
            }
            return mode.ToString();
        }

        private static void AddDescendants(ProductFeature feature, List<ProductFeature> below)
        {
            foreach (ProductFeature child in feature.Product.Features)
            {
                if (child.ParentFeature == feature && !below.Contains(child))
                {
                    below.Add(child);
                    AddDescendants(child, below);
                }
            }
        }
    }
}
