-- Stand-in for the Oracle package GAART_PKG: articles.
DROP SCHEMA IF EXISTS gaart_pkg CASCADE;
CREATE SCHEMA gaart_pkg;

CREATE PROCEDURE gaart_pkg.dame_unidades_articulo(p_empgrupo_cod varchar, p_gaart_cod varchar,
    OUT p_gaunitip_uni1 varchar, OUT p_gaunitip_presen varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT gaunitip_uni1, gaunitip_presen INTO STRICT p_gaunitip_uni1, p_gaunitip_presen
    FROM gaart WHERE empgrupo_cod = p_empgrupo_cod AND gaart_cod = p_gaart_cod;
END $$;
