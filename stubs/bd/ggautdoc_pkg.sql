-- Stand-in for the Oracle package GGAUTDOC_PKG: the report template of each document.
DROP SCHEMA IF EXISTS ggautdoc_pkg CASCADE;
CREATE SCHEMA ggautdoc_pkg;

CREATE PROCEDURE ggautdoc_pkg.plantilla(p_empgrupo_cod varchar, p_emp_cod varchar, p_documento varchar,
    p_tipo varchar, p_opcion varchar, OUT p_resultado varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT plantilla INTO STRICT p_resultado FROM ggautdoc
    WHERE empgrupo_cod = p_empgrupo_cod AND emp_cod = p_emp_cod AND documento = p_documento
      AND tipo = p_tipo AND opcion = p_opcion;
END $$;

CREATE PROCEDURE ggautdoc_pkg.dame_plantilla(p_empgrupo_cod varchar, p_emp_cod varchar, p_documento varchar,
    p_tipo varchar, p_opcion varchar, p_tip_vc varchar, OUT p_resultado varchar)
LANGUAGE plpgsql AS $$
BEGIN
    SELECT plantilla INTO STRICT p_resultado FROM ggautdoc
    WHERE empgrupo_cod = p_empgrupo_cod AND emp_cod = p_emp_cod AND documento = p_documento
      AND tipo = p_tipo AND opcion = p_opcion AND tip_vc = p_tip_vc;
END $$;
