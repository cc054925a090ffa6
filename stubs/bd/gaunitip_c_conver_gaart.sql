-- Stand-in for the Oracle function GAUNITIP_C_CONVER_GAART: converts a quantity of an article
-- between two of its units with the factors of gaart_unitip.
DROP PROCEDURE IF EXISTS gaunitip_c_conver_gaart;

CREATE PROCEDURE gaunitip_c_conver_gaart(p_empgrupo_cod varchar, p_gaart_cod varchar, p_fecha timestamp,
    p_gaunitip_ori varchar, p_lote varchar, p_gaunitip_des varchar, p_cantidad numeric, p_decimales numeric,
    OUT p_resultado numeric)
LANGUAGE plpgsql AS $$
DECLARE
    v_factor_ori numeric;
    v_factor_des numeric;
BEGIN
    SELECT factor INTO STRICT v_factor_ori FROM gaart_unitip
    WHERE empgrupo_cod = p_empgrupo_cod AND gaart_cod = p_gaart_cod AND gaunitip_cod = p_gaunitip_ori;
    SELECT factor INTO STRICT v_factor_des FROM gaart_unitip
    WHERE empgrupo_cod = p_empgrupo_cod AND gaart_cod = p_gaart_cod AND gaunitip_cod = p_gaunitip_des;
    p_resultado := p_cantidad * v_factor_ori / v_factor_des;
    IF p_decimales IS NOT NULL THEN
        p_resultado := round(p_resultado, p_decimales::integer);
    END IF;
END $$;
