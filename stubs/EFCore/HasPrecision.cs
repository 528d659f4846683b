/*
 * Stand-in for PropertyBuilder.HasPrecision, which EF Core 3.1 (the last EF Core for net48, used by
 * forms/) lacks: the contexts of 002 and 008 call it as HasPrecision(precision, scale). It records
 * both numbers on the property as the annotations "Precision" and "Scale".
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Microsoft.EntityFrameworkCore
{
    public static class HasPrecisionExtension
    {
        public static PropertyBuilder<T> HasPrecision<T>(this PropertyBuilder<T> builder, int precision, int scale)
        {
            return builder.HasAnnotation("Precision", precision).HasAnnotation("Scale", scale);
        }
    }
}
