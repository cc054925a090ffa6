-- Stand-in for the Oracle package GGMENVIO_PKG: shipping methods.
DROP SCHEMA IF EXISTS ggmenvio_pkg CASCADE;
CREATE SCHEMA ggmenvio_pkg;

CREATE PROCEDURE ggmenvio_pkg.descrip(p_ggmenvio_cod varchar, OUT p_resultado varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT descrip INTO STRICT p_resultado FROM ggmenvio WHERE ggmenvio_cod = p_ggmenvio_cod;
END $$;
