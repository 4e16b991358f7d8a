using System;

namespace CyneRex.TemplateManipulator.Schema.Model
{
    /// <summary>
    /// A reference to a human-readable string — either a stable logical <em>key</em> (resolved
    /// elsewhere against a resource catalog), an inline <em>literal</em>, or both (a key plus a
    /// last-resort fallback literal).
    ///
    /// Design contract:
    /// - The schema only carries keys/literals, never a resources class.
    /// - Bare <c>string</c> assignment stays valid through the implicit conversion, minting a
    ///   <em>literal</em>.
    ///
    /// Stored as separate backing fields so a key-only ref (<c>null</c> literal) is observably
    /// distinct from an explicit literal.
    /// </summary>
    public readonly struct ResourceRef : IEquatable<ResourceRef>
    {
        /// <summary>Stable catalog key — e.g. <c>"Action46.VerbaDescription"</c> — or <c>null</c>
        /// when this ref carries only an inline literal.</summary>
        private readonly string _key;

        /// <summary>Inline text fallback — or <c>null</c> when this ref carries only a key.</summary>
        private readonly string _literal;

        /// <summary>
        /// Construction goes only through the factories, so any key is non-empty. Only
        /// default(ResourceRef) has both fields null.
        /// </summary>
        private ResourceRef(string key, string literal)
        {
            _key = key;
            _literal = literal;
        }

        /// <summary>Catalog key, or <c>null</c> if this ref is a pure literal.</summary>
        public string ResourceKey => _key;

        /// <summary>Inline text, or <c>null</c> if this ref is a pure key (no fallback); the
        /// empty string if constructed from a null or empty <see cref="Literal"/>.</summary>
        public string LiteralText => _literal;

        /// <summary>True when this ref has no catalog key. A key-backed ref is
        /// <c>false</c>.</summary>
        public bool IsLiteral => _key == null;

        /// <summary><c>true</c> when this ref carries neither a key nor a literal — e.g. a
        /// <c>default(ResourceRef)</c> field left unset.</summary>
        public bool IsEmpty => _key == null && _literal == null;

        /// <summary>A catalog-backed reference. The schema stores only the key.</summary>
        public static ResourceRef Key(string resourceKey)
        {
            // A key-only ref keeps a null literal, which makes it distinct from WithFallback with
            // an empty fallback.
            if (string.IsNullOrEmpty(resourceKey))
                throw new ArgumentException("Resource key must not be empty.", nameof(resourceKey));
            return new ResourceRef(resourceKey, null);
        }

        /// <summary>An inline literal; <c>null</c> text becomes the empty string.</summary>
        public static ResourceRef Literal(string text) => new ResourceRef(null, text ?? string.Empty);

        /// <summary>A key that falls back to a last-resort literal if the catalog has no translation
        /// for it.</summary>
        public static ResourceRef WithFallback(string resourceKey, string fallback)
        {
            // The fallback is not normalised: WithFallback(k, null) equals Key(k), while the
            // implicit string conversion turns null into an empty literal.
            if (string.IsNullOrEmpty(resourceKey))
                throw new ArgumentException("Resource key must not be empty.", nameof(resourceKey));
            return new ResourceRef(resourceKey, fallback);
        }

        /// <summary>
        /// Assigning a bare <c>string</c> mints a <em>literal</em>.
        /// </summary>
        public static implicit operator ResourceRef(string text) => Literal(text);

        /// <summary>
        /// Diagnostic/inspection rendering only — NOT a translation. Returns the catalog key when
        /// this ref is key-backed, else the literal, else the empty string.
        /// </summary>
        public override string ToString() => _key ?? _literal ?? string.Empty;

        /// <summary>
        /// Both fields are compared ordinally. Literal(null) holds "" and therefore is not equal to
        /// default(ResourceRef), which holds null.
        /// </summary>
        public bool Equals(ResourceRef other) =>
            string.Equals(_key, other._key, StringComparison.Ordinal) &&
            string.Equals(_literal, other._literal, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is ResourceRef other && Equals(other);

        /// <summary>
        /// Built from the same two fields as Equals, so equal refs hash equally. A key "a" and a
        /// literal "a" usually hash differently.
        /// </summary>
        public override int GetHashCode() =>
            ((_key != null ? _key.GetHashCode() : 0) * 397) ^ (_literal != null ? _literal.GetHashCode() : 0);

        /// <summary>
        /// Key-backed and literal refs with the same text are never equal.
        /// </summary>
        public static bool operator ==(ResourceRef left, ResourceRef right) => left.Equals(right);

        public static bool operator !=(ResourceRef left, ResourceRef right) => !left.Equals(right);
    }
}
