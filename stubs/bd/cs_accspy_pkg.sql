-- Stand-in for the Oracle package CS_ACCSPY_PKG: units of an article's presentation.
DROP SCHEMA IF EXISTS cs_accspy_pkg CASCADE;
CREATE SCHEMA cs_accspy_pkg;

CREATE PROCEDURE cs_accspy_pkg.dame_articulo_presen(p_empgrupo_cod varchar, p_gaart_cod varchar,
    OUT p_gaunitip_uni1 varchar, OUT p_gaunitip_umedi1 varchar, OUT p_gaunitip_umedi2 varchar,
    OUT p_gaunitip_presen varchar, OUT p_gaunitip_presen2 varchar, OUT p_gaunitip_uni2 varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT gaunitip_uni1, gaunitip_umedi1, gaunitip_umedi2, gaunitip_presen, gaunitip_presen2, gaunitip_uni2
    INTO STRICT p_gaunitip_uni1, p_gaunitip_umedi1, p_gaunitip_umedi2, p_gaunitip_presen, p_gaunitip_presen2, p_gaunitip_uni2
    FROM gaart WHERE empgrupo_cod = p_empgrupo_cod AND gaart_cod = p_gaart_cod;
END $$;
