/*
 * Builds unit converters for articles, bound to a transaction and a company group, after checking
 * the arguments and the SGA_GAUNITIP_VISUAL parameter. The two article overloads read the
 * article's UNI1 and PRESEN codes once and fix both units in a ConversorUnidadesArticulo. The
 * group overload defers every lookup to ConversorUnidades, which reads the article's units again
 * on each call. Both converters return the quantity unchanged when the two units match. Otherwise
 * they call Global.GAUNITIP_C_CONVER_GAART with the current time, and the two directions swap the
 * unit arguments.
 */
using System;
using System.Data;
using Dalrazo.Datos;

namespace Dalrazo.Bd.ConversionUnidades
{
    public static class Conversor
    {
        /// <summary>
        /// Crea una instancia de IConversor
        /// </summary>
        /// <param name="p_paramSGA_GAUNITIP_VISUAL">Parámetro del SGA 'SGA_GAUNITIP_VISUAL'. Solo los valores permitidos: 'UNI1' o 'PRESEN'.</param>
        public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion,
                                                String p_empgrupo_cod,
                                                String p_gaart_cod,
                                                String p_gaunitip_ori,
                                                String p_paramSGA_GAUNITIP_VISUAL)
        {
            // Null group or article codes throw before any query runs. p_gaunitip_ori is never
            // checked and is stored as given, even when null.
            if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
            if (p_gaart_cod == null) throw new ArgumentNullException("p_gaart_cod");
            // The comparison is ordinal and case-sensitive, so "uni1", an empty string or null all
            // throw ArgumentException.
            if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");

            String vGAUNITIP_UNI1;
            String vGAUNITIP_PRESEN;
            // One lookup returns both unit codes. The parameter only decides which one becomes the
            // visual unit; for example, "UNI1" makes vGAUNITIP_UNI1 the visual unit.
            Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_PRESEN);

            String visual;
            if (p_paramSGA_GAUNITIP_VISUAL == "UNI1") visual = vGAUNITIP_UNI1;
            else visual = vGAUNITIP_PRESEN;

            // The caller's origin unit is kept as given. If it equals the visual code, each
            // conversion returns its input without querying.
            return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, p_gaunitip_ori, visual);
        }

        /// <summary>
        /// Crea una instancia de IConversor
        /// </summary>
        /// <param name="p_tipoUnidadArticulo">Si ES Primera Unidad o Segunda Unidad.</param>
        /// <param name="p_paramSGA_GAUNITIP_VISUAL">Parámetro del SGA 'SGA_GAUNITIP_VISUAL'. Solo los valores permitidos: 'UNI1' o 'PRESEN'.</param>
        public static IConversorUnidadesArticulo Obtener(IDbTransaction p_transaccion,
                                                         String p_empgrupo_cod,
                                                         String p_gaart_cod,
                                                         TipoUnidadArticulo p_tipoUnidadArticulo,
                                                         String p_paramSGA_GAUNITIP_VISUAL)
        {
            if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
            if (p_gaart_cod == null) throw new ArgumentNullException("p_gaart_cod");
            if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");

            String vGAUNITIP_UNI1;
            String vGAUNITIP_PRESEN;
            Gaart_pkg.DAME_UNIDADES_ARTICULO(p_transaccion, p_empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_PRESEN);

            String visual;
            if (p_paramSGA_GAUNITIP_VISUAL == "UNI1") visual = vGAUNITIP_UNI1;
            else visual = vGAUNITIP_PRESEN;

            // Here the origin comes from the article itself. PrimeraUnidad selects UNI1 and any
            // other enum value selects PRESEN. With PrimeraUnidad and "UNI1", origin and visual
            // are the same code, so every conversion is a pass-through.
            if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad) return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, vGAUNITIP_UNI1, visual);
            else return new ConversorUnidadesArticulo(p_transaccion, p_empgrupo_cod, p_gaart_cod, vGAUNITIP_PRESEN, visual);
        }

        /// <summary>
        /// Crea una instancia de IConversorUnidades
        /// </summary>
        /// <param name="p_paramSGA_GAUNITIP_VISUAL">Parámetro del SGA 'SGA_GAUNITIP_VISUAL'. Solo los valores permitidos: 'UNI1' o 'PRESEN'.</param>
        public static IConversorUnidades Obtener(IDbTransaction p_transaccion,
                                                 String p_empgrupo_cod,
                                                 String p_paramSGA_GAUNITIP_VISUAL)
        {
            if (p_empgrupo_cod == null) throw new ArgumentNullException("p_empgrupo_cod");
            if (p_paramSGA_GAUNITIP_VISUAL != "UNI1" && p_paramSGA_GAUNITIP_VISUAL != "PRESEN") throw new ArgumentException("Solo se permite 'UNI1' o 'PRESEN'", "p_paramSGA_GAUNITIP_VISUAL");

            // No query runs here. The validated parameter is stored, and units are resolved per
            // article inside each conversion, so one instance can serve many articles.
            return new ConversorUnidades(p_transaccion, p_empgrupo_cod, p_paramSGA_GAUNITIP_VISUAL);
        }

        #region Clases internas

        /// <summary>
        /// Holds one article's origin and visual units for its whole lifetime. Each call still
        /// reads the clock for the conversion date.
        /// </summary>
        class ConversorUnidadesArticulo : IConversorUnidadesArticulo
        {
            private IDbTransaction transaccion;
            private String empgrupo_cod;
            private String gaart_cod;
            private String gaunitip_ori;
            private String gaunitip_des;

            public ConversorUnidadesArticulo(IDbTransaction p_transaccion, String p_empgrupo_cod, String p_gaart_cod, String p_gaunitip_ori, String p_gaunitip_des)
            {
                this.transaccion = p_transaccion;
                this.empgrupo_cod = p_empgrupo_cod;
                this.gaart_cod = p_gaart_cod;
                this.gaunitip_ori = p_gaunitip_ori;
                this.gaunitip_des = p_gaunitip_des;
            }

            /// <summary>
            /// Takes a quantity in the visual unit. It passes gaunitip_des before gaunitip_ori, the
            /// reverse order of ConvertirAVisual.
            /// </summary>
            public Decimal? ConvertirVisual(Decimal? p_cantidadVisual)
            {
                if (gaunitip_ori == gaunitip_des) // Si ORI es * no implica que es igual a DES.
                    return p_cantidadVisual;

                // The date argument is the current local time. A null quantity is handed to the
                // database call unchanged.
                return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, gaart_cod, DateTime.Now, gaunitip_des, null, gaunitip_ori, p_cantidadVisual, null);
            }

            public Decimal? ConvertirAVisual(Decimal? p_cantidad)
            {
                if (gaunitip_ori == gaunitip_des) // Si ORI es * no implica que es igual a DES.
                    return p_cantidad;

                // Same call as ConvertirVisual with the unit arguments in origin-then-visual
                // order.
                return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, gaart_cod, DateTime.Now, gaunitip_ori, null, gaunitip_des, p_cantidad, null);
            }
        }

        /// <summary>
        /// Keeps no unit codes between calls. Every public method looks up the article's units on
        /// its own, so repeated calls for the same article query each time.
        /// </summary>
        class ConversorUnidades : IConversorUnidades
        {
            private IDbTransaction transaccion;
            private String empgrupo_cod;
            private String paramSGA_GAUNITIP_VISUAL;

            public ConversorUnidades(IDbTransaction p_transaccion, String p_empgrupo_cod, String p_paramSGA_GAUNITIP_VISUAL)
            {
                this.transaccion = p_transaccion;
                this.empgrupo_cod = p_empgrupo_cod;
                this.paramSGA_GAUNITIP_VISUAL = p_paramSGA_GAUNITIP_VISUAL;
            }

            /// <summary>
            /// The unit type is resolved with DAME_UNIDADES_ARTICULO, but the overload it delegates
            /// to runs its own DAME_ARTICULO_PRESEN lookup. That makes two queries per call.
            /// </summary>
            public Decimal? ConvertirVisual(String p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, Decimal? p_cantidadVisual)
            {
                String vGAUNITIP_UNI1;
                String vGAUNITIP_PRESEN;
                Gaart_pkg.DAME_UNIDADES_ARTICULO(transaccion, empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_PRESEN);

                // PrimeraUnidad maps to UNI1 and anything else to PRESEN. The chosen code becomes
                // p_gaunitip_cod in the string overload, which compares it with the visual code.
                if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad)
                    return this.ConvertirVisual(p_gaart_cod, vGAUNITIP_UNI1, p_cantidadVisual);
                else
                    return this.ConvertirVisual(p_gaart_cod, vGAUNITIP_PRESEN, p_cantidadVisual);
            }

            public Decimal? ConvertirAVisual(String p_gaart_cod, TipoUnidadArticulo p_tipoUnidadArticulo, Decimal? p_cantidad)
            {
                String vGAUNITIP_UNI1;
                String vGAUNITIP_UMEDI1;
                String vGAUNITIP_UMEDI2;
                String vGAUNITIP_PRESEN;
                String vGAUNITIP_PRESEN2;
                String vGAUNITIP_UNI2;
                // A single lookup yields six codes for the article; this method uses PRESEN,
                // PRESEN2 and UNI2.
                Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_UMEDI1, out vGAUNITIP_UMEDI2, out vGAUNITIP_PRESEN, out vGAUNITIP_PRESEN2, out vGAUNITIP_UNI2);

                String gaunitip_cod_art;
                // The origin is PRESEN for PrimeraUnidad and PRESEN2 otherwise.
                if (p_tipoUnidadArticulo == TipoUnidadArticulo.PrimeraUnidad)
                    gaunitip_cod_art = vGAUNITIP_PRESEN;
                else
                    gaunitip_cod_art = vGAUNITIP_PRESEN2;

                String gaunitip_des;
                // With UNI1 the target is the article's PRESEN code. Otherwise the target is
                // vGAUNITIP_UNI2, which is not the same mapping the factory uses for the visual unit.
                if (paramSGA_GAUNITIP_VISUAL == "UNI1")
                    gaunitip_des = vGAUNITIP_PRESEN;
                else
                    gaunitip_des = vGAUNITIP_UNI2;

                // Plain string equality, so two null codes also count as equal and return
                // p_cantidad unchanged.
                if (gaunitip_cod_art == gaunitip_des)
                    return p_cantidad;

                // The article's unit is passed first and the visual unit second, with the current
                // time as the date.
                return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, gaunitip_cod_art, null, gaunitip_des, p_cantidad, null);
            }

            public Decimal? ConvertirVisual(String p_gaart_cod, String p_gaunitip_cod, Decimal? p_cantidadVisual)
            {
                String gaunitip_cod;

                String vGAUNITIP_UNI1;
                String vGAUNITIP_UMEDI1;
                String vGAUNITIP_UMEDI2;
                String vGAUNITIP_PRESEN;
                String vGAUNITIP_PRESEN2;
                String vGAUNITIP_UNI2;
                Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_UMEDI1, out vGAUNITIP_UMEDI2, out vGAUNITIP_PRESEN, out vGAUNITIP_PRESEN2, out vGAUNITIP_UNI2);
                
                // The visual code is PRESEN when the parameter is "UNI1" and UNI2 otherwise.
                if (paramSGA_GAUNITIP_VISUAL == "UNI1")
                    gaunitip_cod = vGAUNITIP_PRESEN;
                else
                    gaunitip_cod = vGAUNITIP_UNI2;

                // A conversion runs only when both codes are non-empty and different. For example,
                // if p_gaunitip_cod is "" or the article has no code for the visual slot,
                // p_cantidadVisual comes back unchanged.
                if ((p_gaunitip_cod != gaunitip_cod && !String.IsNullOrEmpty(p_gaunitip_cod))
                    && !String.IsNullOrEmpty(gaunitip_cod))
                {
                    // The visual code goes first and the caller's unit second, so the quantity
                    // moves from visual into p_gaunitip_cod.
                    return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, gaunitip_cod, null, p_gaunitip_cod, p_cantidadVisual, null);
                }
                else
                    return p_cantidadVisual;        
            }

            public Decimal? ConvertirAVisual(String p_gaart_cod, String p_gaunitip_cod, Decimal? p_cantidad)
            {
                String gaunitip_cod;

                String vGAUNITIP_UNI1;
                String vGAUNITIP_UMEDI1;
                String vGAUNITIP_UMEDI2;
                String vGAUNITIP_PRESEN;
                String vGAUNITIP_PRESEN2;
                String vGAUNITIP_UNI2;
                Cs_accspy_pkg.DAME_ARTICULO_PRESEN(transaccion, empgrupo_cod, p_gaart_cod, out vGAUNITIP_UNI1, out vGAUNITIP_UMEDI1, out vGAUNITIP_UMEDI2, out vGAUNITIP_PRESEN, out vGAUNITIP_PRESEN2, out vGAUNITIP_UNI2);

                if (paramSGA_GAUNITIP_VISUAL == "UNI1")
                    gaunitip_cod = vGAUNITIP_PRESEN;
                else
                    gaunitip_cod = vGAUNITIP_UNI2;

                // Same guard as ConvertirVisual: an empty or null code on either side, or equal
                // codes, skips the query.
                if ((p_gaunitip_cod != gaunitip_cod && !String.IsNullOrEmpty(p_gaunitip_cod))
                    && !String.IsNullOrEmpty(gaunitip_cod))
                {
                    // The caller's unit goes first and the visual code second, the mirror of
                    // ConvertirVisual.
                    return Global.GAUNITIP_C_CONVER_GAART(transaccion, empgrupo_cod, p_gaart_cod, DateTime.Now, p_gaunitip_cod, null, gaunitip_cod, p_cantidad, null);
                }
                else
                    return p_cantidad;
            }
        }

        #endregion
    }
}
