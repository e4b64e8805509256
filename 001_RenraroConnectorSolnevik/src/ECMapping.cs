using System;

namespace Renraro.Connector.Solnevik
{
    /// <summary>
    /// Read-only class representing one mapping - corresponding to one "Mapping" element in
    /// the Configuration.xml from Solnevik EC.
    /// </summary>
    public class ECMapping : ICloneable
    {
        /// <summary>
        /// Entity
        /// </summary>
        public readonly ECEntity Entity;
        /// <summary>
        /// From (Expression or Feature name)
        /// </summary>
        public readonly string From;
        /// <summary>
        /// To
        /// </summary>
        public readonly string To;
        /// <summary>
        /// OutputKind
        /// </summary>
        public readonly ECOutputKind OutputKind;
        /// <summary>
        /// ExpressionType
        /// </summary>
        public readonly ECExpressionType ExpressionType;
        /// <summary>
        /// Type (simplified version)
        /// </summary>
        /// <remarks>
        /// This is a simplified version, because we have only one type and instead are relying on the types from the feature, when the mapping is a featurename.
        /// </remarks>
        public readonly ECTypeSimplified TypeSimplified;
        /// <summary>
        /// ECommerceHelp
        /// </summary>
        public readonly string ECommerceHelp;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <param name="from">From (Expression or Feature name)</param>
        /// <param name="to">To</param>
        /// <param name="outputKind">OutputKind</param>
        /// <param name="expressionType">ExpressionType</param>
        /// <param name="typeSimplified">Type (simplified version)</param>
        /// <param name="eCommerceHelp">ECommerceHelp</param>
        public ECMapping(ECEntity entity, string from, string to, ECOutputKind outputKind, ECExpressionType expressionType, ECTypeSimplified typeSimplified, string eCommerceHelp)
        {
            // All fields are readonly, so an instance never changes after construction.
            this.Entity = entity;
            this.From = from;
            this.To = to;
            this.OutputKind = outputKind;
            this.ExpressionType = expressionType;
            this.TypeSimplified = typeSimplified;
            this.ECommerceHelp = eCommerceHelp;

        }

        /// <summary>
        /// Clone ECMapping
        /// </summary>
        /// <returns>Cloned Object</returns>
        public object Clone()
        {
            // Produces a field-by-field copy. The strings and enums it copies are immutable, so
            // this is a full copy.
            return new ECMapping(this.Entity, this.From, this.To, this.OutputKind, this.ExpressionType, this.TypeSimplified, this.ECommerceHelp);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // For example "Field: Title=ProductName" is output kind, then target, then source.
            return $"{OutputKind}: {To}={From}";
        }

        /// <summary>
        /// IsKeyField
        /// </summary>
        public bool IsKeyField
        {
            get
            {
                return this.OutputKind == ECOutputKind.KeyField;
            }
        }

        /// <summary>
        /// IsField
        /// </summary>
        public bool IsField
        {
            get
            {
                return this.OutputKind == ECOutputKind.Field;
            }
        }

        /// <summary>
        /// IsFieldOrKeyField
        /// </summary>
        public bool IsFieldOrKeyField
        {
            get
            {
                // KeyField and Field are the only output kinds counted here.
                return IsKeyField || IsField;
            }
        }

        /// <summary>
        /// IsRelatedCategory
        /// </summary>
        public bool IsRelatedCategory
        {
            get
            {
                // RelatedCategory counts only when From is a feature name; an expression mapping
                // with the same output kind gives false.
                return
                    this.ExpressionType == ECExpressionType.FeatureName &&
                    this.OutputKind == ECOutputKind.RelatedCategory;
            }
        }
        /// <summary>
        /// IsRelatedProduct
        /// </summary>
        public bool IsRelatedProduct
        {
            get
            {
                // Same rule: only feature-name mappings count as related products.
                return
                    this.ExpressionType == ECExpressionType.FeatureName &&
                    this.OutputKind == ECOutputKind.RelatedProduct;
            }
        }
        /// <summary>
        /// IsImage
        /// </summary>
        public bool IsImage
        {
            get
            {
                // Only feature-name mappings count as images.
                return
                    this.ExpressionType == ECExpressionType.FeatureName &&
                    this.OutputKind == ECOutputKind.Image;
            }
        }
        /// <summary>
        /// IsAttachment
        /// </summary>
        public bool IsAttachment
        {
            get
            {
                // Only feature-name mappings count as attachments.
                return
                    this.ExpressionType == ECExpressionType.FeatureName &&
                    this.OutputKind == ECOutputKind.Attachment;
            }
        }
    }
}
