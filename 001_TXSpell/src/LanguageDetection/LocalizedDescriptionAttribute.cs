/*
 * A description attribute whose constructor text is used as a resource key rather than shown
 * directly; the first read of Description looks up the localized text.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Resources;

namespace LanguageDetection
{
    [AttributeUsage(AttributeTargets.All)]
    internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        private bool _replaced;

        public LocalizedDescriptionAttribute(string description) : base(description)
        {}

        public override string Description
        {
            get
            {
                // The lookup uses the resources tied to the TXSpell type; the result is kept in
                // DescriptionValue, so later reads return it without another lookup, including a
                // null result for a missing key.
                if (!(_replaced))
                {
                    ResourceManager resources = new ResourceManager(typeof(NorvoZo.Proofing.TXSpell));
                    DescriptionValue = resources.GetString(base.Description);
                    _replaced = true;
                }
                
                return DescriptionValue;
            }
        }
    }
}
